/*
 * Builds the tmi XML text for the FSoE stack instance of one safety alias device and returns it as
 * a string. A single XmlWriter writes the document in a fixed order: module header, parameter
 * declarations, data areas, data pointers, parameter values, symbol links, then data-pointer
 * links. While parameters are declared, each symbol's id and byte length is registered in six
 * coded-parameter collections. While values are written, the same symbols get their values, so the
 * CRC and the InternalParameters entries come from the same data. Type declarations found while
 * writing data areas are spliced into the leading DataTypes element after the writer closes, and
 * class fields holding data-pointer byte offsets advance on every call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.Windows.Threading;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;
using System.Xml;
using System.Runtime.InteropServices;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        /// <summary>
        /// Creates the tmi string for the FSoE master connection instance of the given safety alaiasDevice.
        /// </summary>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        /// <param name="safetyAliasDevice">The safety alias device.</param>
        /// <param name="groupObjectId">The group object id.</param>
        protected string CreateTmiString_FSoEMasterConnectionInstance(EventArgs e, SafetyAliasDevice safetyAliasDevice, string groupObjectId)
        {
            /////////////////////////////////////////////////////
            // Create dynamic data type extensions for the safety alias device parameters
            SafetyAliasDeviceDataTypeExtDebug safeAliasDeviceDataTypeExt = null;
            // mDebuggingMode selects the data-type extension that builds the coded (internal)
            // input and output layouts. Only this object is asked for the
            // DataElementSafeInputCoded and DataElementSafeOutputCoded names and bit sizes further
            // down. The choice therefore changes the coded lengths, the InternalInputs and
            // InternalOutputs pointer types, and the coded byte offsets written for this device.
            if (mDebuggingMode)
            {
                safeAliasDeviceDataTypeExt = new SafetyAliasDeviceDataTypeExtDebug(safetyAliasDevice, mTscSafetyPLC);
            }
            else
            {
                // The release extension is stored in a variable typed as the debug extension,
                // which compiles only because it is assignable to that type. Every later call goes
                // through the same members, whichever branch ran.
                safeAliasDeviceDataTypeExt = new SafetyAliasDeviceDataTypeExtRelease(safetyAliasDevice, mTscSafetyPLC);
            }

            // These six collections gather the connection's parameters in two passes. While the
            // Parameters section is written, each symbol is registered with its parameter id and
            // byte length; while ParameterValues is written, its value is set. They are then
            // emitted as the InternalParameters declarations and values, and the connection
            // collection also yields the CRC.
            CodedConnectionParameter _SafeConnectionParameters = new CodedConnectionParameter(this, safetyAliasDevice);
            CodedConnectionSafeInUserDataElementsParameter _SafeInUserDataElementsParameters = new CodedConnectionSafeInUserDataElementsParameter(this, safetyAliasDevice);
            CodedConnectionSafeOutUserDataElementsParameter _SafeOutUserDataElementsParameters = new CodedConnectionSafeOutUserDataElementsParameter(this, safetyAliasDevice);
            // The user-parameter collection receives the whole SafeUserPara array in the
            // declaration pass and one entry per byte in the value pass.
            CodedConnectionSafeUserParaParameter _SafeUserParaParameters = new CodedConnectionSafeUserParaParameter(this, safetyAliasDevice);
            // The two offset collections hold one UDINT offset per matching safety input or output
            // element, under short Offset_n keys.
            CodedConnectionSafeInUserDataElementsOffsetsParameter _SafeInUserDataElementsOffsetsParameters = new CodedConnectionSafeInUserDataElementsOffsetsParameter(this, safetyAliasDevice);
            CodedConnectionSafeOutUserDataElementsOffsetsParameter _SafeOutUserDataElementsOffsetsParameters = new CodedConnectionSafeOutUserDataElementsOffsetsParameter(this, safetyAliasDevice);

            /////////////////////////////////////////////////////
            // Create tmi string
            XmlDocument xmlDocumentFragment = new XmlDocument();
            // dataTypesElement lives in a separate XmlDocument because the writer cannot go back
            // to the DataTypes element it has already closed. Type declarations found while
            // writing the data areas are appended here and copied into the output at the end.
            XmlElement dataTypesElement = xmlDocumentFragment.CreateElement("DataTypes");
            xmlDocumentFragment.AppendChild(dataTypesElement);
            // Holds the type names already declared. If inputs, outputs and connection info
            // resolve to the same type name, its declaration is added only once.
            SortedSet<string> addedDataTypesOfAliasDevice = new SortedSet<string>();
            StringBuilder tmiString = new StringBuilder();
            XmlWriterSettings xmlSettings = new XmlWriterSettings();

            // Default XmlWriterSettings keep the XML declaration, which is adjusted after
            // reparsing at the end. The using block disposes the writer, which flushes all text
            // into tmiString before it is read.
            using (XmlWriter xmlWriter = XmlWriter.Create(tmiString, xmlSettings))
            {
                // Write the header of the tmi string
                xmlWriter.WriteStartDocument();
                // Every element opened below must be closed in order. A lost WriteEndElement would
                // nest every later element inside the wrong parent, because WriteEndDocument only
                // closes whatever is still open at the very end.
                xmlWriter.WriteStartElement("TcModuleInstance");

                // Write the common header for FSoE master instance
                xmlWriter.WriteStartElement("DataTypes");
                // An empty DataTypes element is written first on purpose. After reparsing, the
                // first child of TcModuleInstance is taken to be this element, and its content is
                // replaced by the declarations collected in dataTypesElement. Writing anything in
                // front of it would make that splice overwrite the wrong element.
                xmlWriter.WriteEndElement(); // DataTypes start element

                xmlWriter.WriteStartElement("Module");
                // A device whose ConnectionTypeAndMode is FSoE_master gets the master stack
                // module; every other mode falls to the slave stack module. Within each branch,
                // the GUID attribute and the CLSID text carry the same class id string.
                if (safetyAliasDevice.ConnectionTypeAndMode == ConnectionTypeAndModeEnum.FSoE_master)
                {
                    xmlWriter.WriteAttributeString("GUID", "F18D1FCC-D327-43F2-8E45-8337B9E81C77"); // Module IDs
                    xmlWriter.WriteElementString("Name", "FSoEMasterStack");
                    xmlWriter.WriteStartElement("CLSID");
                    xmlWriter.WriteAttributeString("ClassFactory", "TcFSoEMasterStack");
                    xmlWriter.WriteString("F18D1FCC-D327-43F2-8E45-8337B9E81C77");
                    xmlWriter.WriteEndElement();
                }
                else
                {
                    xmlWriter.WriteAttributeString("GUID", "16717492-1115-4AF3-8F4B-A41F0EE5ABDA"); // Module IDs
                    xmlWriter.WriteElementString("Name", "FSoESlaveStack");
                    xmlWriter.WriteStartElement("CLSID");
                    xmlWriter.WriteAttributeString("ClassFactory", "TcFSoESlaveStack");
                    xmlWriter.WriteString("16717492-1115-4AF3-8F4B-A41F0EE5ABDA");
                    xmlWriter.WriteEndElement();
                }

                // License configuration
                xmlWriter.WriteStartElement("Licenses");
                    xmlWriter.WriteStartElement("License");
                        // The license id comes from the class constant GUID_SPLC_LICENSE, written
                        // in the Guid's default string form.
                        xmlWriter.WriteElementString("LicenseId", GUID_SPLC_LICENSE.ToString());
                    xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                xmlWriter.WriteElementString("InitSequence", "SO");

                // Context 1 is bound to the safety PLC task through the task's OTCID. The
                // ContextId value 1 written in each data area refers back to this context, so the
                // two numbers must change together.
                xmlWriter.WriteStartElement("Contexts");
                    xmlWriter.WriteStartElement("Context");
                        xmlWriter.WriteElementString("Id", "1");
                        xmlWriter.WriteStartElement("ManualConfig");
                            xmlWriter.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement(); // Context start element
                xmlWriter.WriteEndElement(); // Contexts start element
                
                // Declares three interfaces of the module, each by GUID attribute and interface
                // name. The GUID strings are written as given.
                xmlWriter.WriteStartElement("Interfaces");
                    xmlWriter.WriteStartElement("Interface");
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", "00000012-0000-0000-E000-000000000064");
                            xmlWriter.WriteString("ITComObject");
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Interface");
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", "03000012-0000-0000-E000-000000000064"); // Interface IDs "ITcADI"
                            xmlWriter.WriteString("ITcADI");
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Interface");
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064"); // Interface IDs "ITcWatchSource"
                            xmlWriter.WriteString("ITcWatchSource");
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement(); // Interfaces start element

                // id and symbolName are reused by every parameter below. Each block assigns both
                // before use, so a copied block must reassign them or it will register the
                // previous parameter's symbol or id.
                int id;
                string symbolName = string.Empty;

                // Each scalar parameter block follows the same pattern: a hidden read-only
                // Parameter with a Name, a BaseType whose GUID is looked up in mTcTypeDictionary,
                // and a PTCID. The symbol is then registered in _SafeConnectionParameters with its
                // id and byte length: 4 for UDINT, 2 for UINT, 1 for BOOL. The matching value is
                // written later in ParameterValues.
                xmlWriter.WriteStartElement("Parameters");
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ErrAckOffset";
                    xmlWriter.WriteElementString("Name", symbolName);
                    // baseGuid is passed by ref and reset to Guid.Empty before each lookup. This
                    // way, a type name the dictionary does not resolve cannot inherit the GUID of
                    // the previous parameter's type.
                    Guid baseGuid = Guid.Empty;
                    string baseType_ErrAckOffset = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_ErrAckOffset, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ErrAckOffset);
                    xmlWriter.WriteEndElement();
                    id = 50;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    // ErrAckOffset is registered under id 50 with 4 bytes, the size of a UDINT.
                    // Its value is computed later from the bit-offset table of standard inputs.
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ErrAckGOID";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ErrAckGOID = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_ErrAckGOID, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ErrAckGOID);
                    xmlWriter.WriteEndElement();
                    id = 51;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    // ErrAckGOID uses id 51 and 4 bytes. Its value is a group order id picked
                    // later from the saved group configurations.
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ErrAckConnected";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ErrAckConnected = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_ErrAckConnected, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ErrAckConnected);
                    xmlWriter.WriteEndElement();
                    id = 48;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    // BOOL parameters such as ErrAckConnected register 1 as their byte length.
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "IsErrAckStandard";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_IsErrAckStandard = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_IsErrAckStandard, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_IsErrAckStandard);
                    xmlWriter.WriteEndElement();
                    // Ids are not assigned in declaration order (50, 51, 48, 49 so far). The PTCID
                    // text and the registered id stay equal because both are taken from the same
                    // id variable; keep it that way when adding a parameter.
                    id = 49;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    // TraceLevelMax differs from the other parameters. Its type GUID is a fixed
                    // string rather than a dictionary lookup, and its PTCID is written as hex
                    // text. It is not registered in any coded collection, so it stays out of the
                    // collection the CRC is computed from.
                    xmlWriter.WriteElementString("Name", "TraceLevelMax");
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", "8007AE3B-86BB-40F2-B385-EF87FCC239A4");
                        xmlWriter.WriteString("TcTraceLevel");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("PTCID", "#x03002103"); // PTCID: 'Parameter'
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ConnectionInputsLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ConnectionInputsLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_ConnectionInputsLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ConnectionInputsLength);
                    xmlWriter.WriteEndElement();
                    // The three connection length parameters (ids 17, 18, 19) hold byte sizes of
                    // the input, output and connection-info images. Their values are derived from
                    // bit sizes in ParameterValues.
                    id = 17;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ConnectionOutputsLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ConnectionOutputsLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_ConnectionOutputsLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ConnectionOutputsLength);
                    xmlWriter.WriteEndElement();
                    id = 18;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ConnectionInfoLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ConnectionInfoDataLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_ConnectionInfoDataLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ConnectionInfoDataLength);
                    xmlWriter.WriteEndElement();
                    id = 19;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "MapState";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_MapState = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_MapState, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_MapState);
                    xmlWriter.WriteEndElement();
                    // MapState, MapDiag, MapInputs, MapOutputs and ModuleFaultIsComError (ids 36
                    // to 41, with IsPartOfCRCDistribution at 40) are BOOLs whose values come from
                    // properties of the alias device.
                    id = 36;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "MapDiag";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_MapDiag = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_MapDiag, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_MapDiag);
                    xmlWriter.WriteEndElement();
                    id = 37;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "IsPartOfCRCDistribution";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_IsPartOfCRCDistribution = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_IsPartOfCRCDistribution, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_IsPartOfCRCDistribution);
                    xmlWriter.WriteEndElement();
                    // IsPartOfCRCDistribution (id 40) gets its value later from the safety PLC's
                    // activation state and its list of SdsIds.
                    id = 40;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "ModuleFaultIsComError";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_ModuleFaultIsComError = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_ModuleFaultIsComError, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_ModuleFaultIsComError);
                    xmlWriter.WriteEndElement();
                    id = 41;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "MapInputs";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_MapInputs = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_MapInputs, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_MapInputs);
                    xmlWriter.WriteEndElement();
                    id = 38;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "MapOutputs";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_MapOutputs = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_MapOutputs, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_MapOutputs);
                    xmlWriter.WriteEndElement();
                    id = 39;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    // Uncoded lengths (ids 20, 21) are the byte sizes of the plain safety input
                    // and output elements. The coded lengths (ids 22, 23) come from the debug or
                    // release extension chosen at the top.
                    symbolName = "SafetyInputsUncodedLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_SafetyInputsUncodedLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_SafetyInputsUncodedLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_SafetyInputsUncodedLength);
                    xmlWriter.WriteEndElement();
                    id = 20;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "SafetyOutputsUncodedLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_SafetyOutputsUncodedLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_SafetyOutputsUncodedLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_SafetyOutputsUncodedLength);
                    xmlWriter.WriteEndElement();
                    id = 21;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "SafetyInputsCodedLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_SafetyInputsCodedLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_SafetyInputsCodedLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_SafetyInputsCodedLength);
                    xmlWriter.WriteEndElement();
                    id = 22;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "SafetyOutputsCodedLength";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_SafetyOutputsCodedLength = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_SafetyOutputsCodedLength, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_SafetyOutputsCodedLength);
                    xmlWriter.WriteEndElement();
                    id = 23;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "IsTimingReference";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_IsTimingReference = "BOOL";
                    mTcTypeDictionary.GetTypeGuid(baseType_IsTimingReference, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_IsTimingReference);
                    xmlWriter.WriteEndElement();
                    // IsTimingReference (id 115) and TimerOffset (id 118, a 2-byte UINT) record
                    // whether this device is the safe timer reference and, if so, the byte offset
                    // that TimerByteOffset returns.
                    id = 115;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "TimerOffset";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_TimerOffset = "UINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_TimerOffset, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_TimerOffset);
                    xmlWriter.WriteEndElement();
                    id = 118;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                xmlWriter.WriteEndElement();

                // SafetyParameters is a structured parameter: its eleven SubItems all share id
                // 145, and its PTCID is written after the SubItems. Each subitem is registered in
                // _SafeConnectionParameters under the dotted name SafetyParameters.Name, using the
                // id of the whole structure.
                id = 145;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafetyParameters");
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "ConnType");
                        // guidType and strType are declared here and reused by every later SubItem
                        // and by the data-area BaseType code. Each use therefore resets guidType
                        // before the lookup.
                        Guid  guidType = Guid.Empty;
                        string strType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.ConnType";
                        // The registered byte length is the literal third argument. It is not
                        // derived from the Type written above, so changing one does not change the
                        // other.
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "ProtocolVersion");
                        guidType = Guid.Empty;
                        strType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.ProtocolVersion";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SilLevel");
                        guidType = Guid.Empty;
                        strType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.SilLevel";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "Flags");
                        guidType = Guid.Empty;
                        strType = "SINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.Flags";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SizeOfInputMessage");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.SizeOfInputMessage";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SizeOfOutputMessage");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.SizeOfOutputMessage";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "ConnId");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.ConnId";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SlaveAddress");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.SlaveAddress";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "LengthOfConnectionParameter");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.LengthOfConnectionParameter";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "WatchDog");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.WatchDog";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SizeOfUserParaData");
                        guidType = Guid.Empty;
                        strType = "UINT";
                        mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                            xmlWriter.WriteString(strType);
                        xmlWriter.WriteEndElement();
                        symbolName = "SafetyParameters.SizeOfUserParaData";
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 2);
                    xmlWriter.WriteEndElement();
                    // Written after the eleven SubItems, this PTCID closes the structure with the
                    // shared id 145.
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                xmlWriter.WriteEndElement();

                id = 146;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafeUserPara");
                    // SafeUserPara (id 146) writes its PTCID before its single array SubItem, the
                    // reverse of SafetyParameters.
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    xmlWriter.WriteStartElement("SubItem");
                        xmlWriter.WriteElementString("Name", "SafeUserPara");
                        symbolName = "SafeUserPara";
                        // The array as a whole is registered in the user-parameter collection with
                        // length 4. Each element is registered again with length 1 in the value
                        // pass, where the bytes themselves are known.
                        _SafeUserParaParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                        Guid   guidTypeByte = Guid.Empty;
                        string strTypeByte = "BYTE";
                        mTcTypeDictionary.GetTypeGuid(strTypeByte, ref guidTypeByte);
                        xmlWriter.WriteStartElement("Type");
                            xmlWriter.WriteAttributeString("GUID", guidTypeByte.ToString());
                            xmlWriter.WriteString(strTypeByte);
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteStartElement("ArrayInfo");
                            // The array gets SafeUserParamDataSize elements from LBound 0, so the
                            // value pass must name indexes 0 to size minus 1. That pass counts the
                            // bytes returned by SafeUserParamData, so the two helpers have to
                            // agree on the length.
                            Int32 safeUserParaDataSize = SafeUserParamDataSize(safetyAliasDevice);
                            xmlWriter.WriteElementString("LBound", "0");
                            xmlWriter.WriteElementString("Elements", safeUserParaDataSize.ToString());
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "NumberOfSafeInUserDataElements";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_NumberOfSafeInUserDataElements = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_NumberOfSafeInUserDataElements, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_NumberOfSafeInUserDataElements);
                    xmlWriter.WriteEndElement();
                    id = 25;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    // NumberOfSafeInUserDataElements (id 25) and NumberOfSafeOutUserDataElements
                    // (id 32) hold the counts of matching safety inputs and outputs. These counts
                    // can be 0 even though the element structures below always declare at least
                    // one entry.
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();
                
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "NumberOfSafeOutUserDataElements";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_NumberOfSafeOutUserDataElements = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_NumberOfSafeOutUserDataElements, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_NumberOfSafeOutUserDataElements);
                    xmlWriter.WriteEndElement();
                    id = 32;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();
                
                id = 33;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafeInUserDataElements");
                    // countDataType numbers SubItems from 1, one per IO that has a SafetyAny flag,
                    // a non-blank DataType and direction In. The same filter and numbering recur
                    // in the offset declarations and in ParameterValues. DataType_n, Offset_n and
                    // their values line up only while IOs enumerates in the same order each time.
                    int countDataType = 1;
                    // Safety Inputs
                    foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In; }))
                    {
                        // Every element is declared as SINT whatever the IO's DataType is. The
                        // IO's actual type arrives later as the integer from
                        // ConvertIoDataTypeStringToIntRepresentation.
                        xmlWriter.WriteStartElement("SubItem");
                            xmlWriter.WriteElementString("Name", "DataType_" + countDataType);
                            Guid guid = Guid.Empty;
                            string typeName = "SINT";
                            mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                            xmlWriter.WriteStartElement("Type");
                                xmlWriter.WriteAttributeString("GUID", guid.ToString());
                                xmlWriter.WriteString(typeName);
                            xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();

                        symbolName = "SafeInUserDataElements.DataType_" + countDataType;
                        // Each element registers 1 byte under SafeInUserDataElements.DataType_n in
                        // the connection collection. With three matching inputs, DataType_1 to
                        // DataType_3 are registered, each with id 33 and length 1.
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                        countDataType++;

                    }
                    // If no input matches, one placeholder DataType_1 SubItem is still declared so
                    // the structure is never empty. The value pass writes a matching placeholder
                    // with the BIT type number.
                    if (countDataType == 1)
                    {
                        xmlWriter.WriteStartElement("SubItem");
                            xmlWriter.WriteElementString("Name", "DataType_" + countDataType);
                            guidType = Guid.Empty;
                            strType = "SINT";
                            mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                            xmlWriter.WriteStartElement("Type");
                                xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                xmlWriter.WriteString(strType);
                            xmlWriter.WriteEndElement();
                        xmlWriter.WriteEndElement();
                        symbolName = "SafeInUserDataElements.DataType_" + countDataType;
                        _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                    }
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                xmlWriter.WriteEndElement();
                
                id = 120;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafeInUserDataElementsOffsets");
                    {
                        // SafeInUserDataElementsOffsets (id 120) declares one UDINT Offset_n per
                        // matching input, filtered and numbered exactly like the DataType_n
                        // elements.
                        int iCount = 1;
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In; }))
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "Offset_" + iCount.ToString());
                                guidType = Guid.Empty;
                                strType = "UDINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            symbolName = "SafeInUserDataElementsOffsets.Offset_" + iCount.ToString();
                            // Offsets go to their own collection, not the connection collection,
                            // and are later emitted as InternalParameters5. Each registers 4
                            // bytes.
                            _SafeInUserDataElementsOffsetsParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                            iCount++;
                        }
                        // The empty case declares a single Offset_1, whose value is later written
                        // as 0.
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "Offset_" + iCount.ToString());
                                guidType = Guid.Empty;
                                strType = "UDINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            symbolName = "SafeInUserDataElementsOffsets.Offset_" + iCount.ToString();
                            _SafeInUserDataElementsOffsetsParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                        }
                        xmlWriter.WriteElementString("PTCID", id.ToString());
                    }
                xmlWriter.WriteEndElement();

                id = 34;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafeOutUserDataElements");
                    {
                        // SafeOutUserDataElements (id 34) mirrors the input element structure for
                        // IOs with direction Out, with its own counter starting at 1.
                        int iCount = 1;
                        // Safety Outputs
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; }))
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "DataType_" + iCount);
                                guidType = Guid.Empty;
                                strType = "SINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            symbolName = "SafeOutUserDataElements.DataType_" + iCount;
                            // Output element types are registered in the connection collection as
                            // well, under SafeOutUserDataElements.DataType_n.
                            _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                            iCount++;

                        }
                        // No matching output still yields one placeholder DataType_1.
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "DataType_" + iCount);
                                guidType = Guid.Empty;
                                strType = "SINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();
                            symbolName = "SafeOutUserDataElements.DataType_" + iCount;
                            _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 1);
                        }
                        xmlWriter.WriteElementString("PTCID", id.ToString());
                    }
                xmlWriter.WriteEndElement();

                id = 121;
                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    xmlWriter.WriteElementString("Name", "SafeOutUserDataElementsOffsets");
                    {
                        // SafeOutUserDataElementsOffsets (id 121) uses the output filter. Its
                        // entries go to the output offsets collection, which is emitted as
                        // InternalParameters6.
                        int iCount = 1;
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; }))
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "Offset_" + iCount.ToString());
                                guidType = Guid.Empty;
                                strType = "UDINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            symbolName = "SafeOutUserDataElementsOffsets.Offset_" + iCount.ToString();
                            _SafeOutUserDataElementsOffsetsParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                            iCount++;
                        }
                        // As for inputs, an empty output list declares Offset_1, whose value is
                        // later 0.
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("SubItem");
                                xmlWriter.WriteElementString("Name", "Offset_" + iCount.ToString());
                                guidType = Guid.Empty;
                                strType = "UDINT";
                                mTcTypeDictionary.GetTypeGuid(strType, ref guidType);
                                xmlWriter.WriteStartElement("Type");
                                    xmlWriter.WriteAttributeString("GUID", guidType.ToString());
                                    xmlWriter.WriteString(strType);
                                xmlWriter.WriteEndElement();
                            xmlWriter.WriteEndElement();

                            symbolName = "SafeOutUserDataElementsOffsets.Offset_" + iCount.ToString();
                            _SafeOutUserDataElementsOffsetsParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                        }
                        xmlWriter.WriteElementString("PTCID", id.ToString());
                    }
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("Parameter");
                    xmlWriter.WriteAttributeString("HideParameter", "true");
                    xmlWriter.WriteAttributeString("ReadOnly", "true");
                    symbolName = "CRC";
                    xmlWriter.WriteElementString("Name", symbolName);
                    baseGuid = Guid.Empty;
                    string baseType_CRC = "UDINT";
                    mTcTypeDictionary.GetTypeGuid(baseType_CRC, ref baseGuid);
                    xmlWriter.WriteStartElement("BaseType");
                        xmlWriter.WriteAttributeString("GUID", baseGuid.ToString());
                        xmlWriter.WriteString(baseType_CRC);
                    xmlWriter.WriteEndElement();
                    // CRC (id 35) is registered like any other UDINT, but no SetUncodedValue call
                    // is made for it. Its value is written in ParameterValues from
                    // CalculateUncodedParametersCrc.
                    id = 35;
                    xmlWriter.WriteElementString("PTCID", id.ToString());
                    _SafeConnectionParameters.SetIndexAndDataTypeByteLength(symbolName, id, 4);
                xmlWriter.WriteEndElement();

                //////////////////////////////
                // Write coded connection parameters
                WriteCodedParametersSafeConnection(xmlWriter, _SafeConnectionParameters);
                // The coded collections are declared as InternalParameters parameters from the
                // registrations made above. The numbers passed (116, 117, 128, 129, 119) are their
                // PTCIDs. The names must match those later passed to WriteCodedParameterValues,
                // and InternalParameters1 comes from WriteCodedParametersSafeConnection, which
                // takes no id argument here.
                WriteCodedParameters(xmlWriter, _SafeInUserDataElementsParameters, "InternalParameters2", 116);
                WriteCodedParameters(xmlWriter, _SafeOutUserDataElementsParameters, "InternalParameters3", 117);
                WriteCodedParameters(xmlWriter, _SafeInUserDataElementsOffsetsParameters, "InternalParameters5", 128);
                WriteCodedParameters(xmlWriter, _SafeOutUserDataElementsOffsetsParameters, "InternalParameters6", 129);
                // The user-parameter collection has its own writer and is declared last, although
                // its name is InternalParameters4.
                WriteCodedParametersSafeUserPara(xmlWriter, _SafeUserParaParameters, "InternalParameters4", 119);

                // Closes Parameters. Every value written in ParameterValues refers to a parameter
                // or subitem declared before this point.
                xmlWriter.WriteEndElement(); // Parameters start element

                //////////////////////////////
                // Write the data areas
                xmlWriter.WriteStartElement("DataAreas");

                // Connection data inputs
                xmlWriter.WriteStartElement("DataArea");
                    // Area 0 is the connection input destination and area 1 the output source.
                    // Area 3, for connection info, is optional, so the area numbers are not
                    // contiguous.
                    xmlWriter.WriteStartElement("AreaNo");
                        xmlWriter.WriteAttributeString("AreaType", "InputDst");
                        xmlWriter.WriteString("0");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("Name", "ConnectionInputs");
                    // ContextId 1 refers to the single context declared in the header.
                    xmlWriter.WriteElementString("ContextId", "1");

                    xmlWriter.WriteStartElement("Symbol");
                        // The symbol name is the device's process-image name plus a fixed suffix:
                        // RxPDO here, TxPDO for outputs and Info Data for the connection-info
                        // area.
                        xmlWriter.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " RxPDO");
                        try
                        {
                            // If the data type cannot give a name for TcSaveFormatTmi, the Symbol
                            // is written with a Name but no BaseType.
                            if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.TcSaveFormatTmi))
                            {
                                Guid typeGuid = Guid.Empty;
                                // strType comes from the TcSaveFormatTmi view of the device's data
                                // type. The cast to DataType sits inside the try, so a failed cast
                                // is reported through the catch like any other error.
                                strType = ((DataType)safetyAliasDevice.DataType).GetXmlName(DataTypeConversionTarget.TcSaveFormatTmi, mTcTypeDictionary);

                                if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.TcSaveFormatTmi))
                                {
                                    // The declaration is parsed into a fragment owned by
                                    // xmlDocumentFragment so it can be appended to
                                    // dataTypesElement. Setting InnerXml throws on malformed text,
                                    // and the catch turns that into an ArgumentException.
                                    XmlDocumentFragment xmlFragDataType = xmlDocumentFragment.CreateDocumentFragment();
                                    xmlFragDataType.InnerXml = ((DataType)safetyAliasDevice.DataType).GetXmlDecl(DataTypeConversionTarget.TcSaveFormatTmi, mTcTypeDictionary);

                                    // Only the first area with a given type name appends its
                                    // declaration. If inputs and outputs resolve to the same name,
                                    // the second declaration is parsed but not added.
                                    if (!addedDataTypesOfAliasDevice.Contains(strType))
                                    {
                                        addedDataTypesOfAliasDevice.Add(strType);
                                        dataTypesElement.AppendChild(xmlFragDataType);
                                    }

                                    // A type declared in this document is referenced by name only,
                                    // with no GUID attribute. A type without a declaration gets
                                    // its GUID from mTcTypeDictionary instead.
                                    xmlWriter.WriteElementString("BaseType", strType);
                                }
                                else
                                {
                                    mTcTypeDictionary.GetTypeGuid(strType, ref typeGuid);
                                    xmlWriter.WriteStartElement("BaseType");
                                        xmlWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                        xmlWriter.WriteString(strType);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                        }
                        catch
                        {
                            // Any failure inside the try, including the type lookups, becomes an
                            // ArgumentException naming the device's SdsId. The original exception
                            // is not attached as inner exception.
                            throw new ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInputs - Alias Device - " + safetyAliasDevice.SdsId + ".");
                        }
                    xmlWriter.WriteEndElement(); // Symbol start element
                xmlWriter.WriteEndElement(); // DataArea start element

                // Connection data outputs
                xmlWriter.WriteStartElement("DataArea");
                    xmlWriter.WriteStartElement("AreaNo");
                        xmlWriter.WriteAttributeString("AreaType", "OutputSrc");
                        xmlWriter.WriteString("1");
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteElementString("Name", "ConnectionOutputs");
                    xmlWriter.WriteElementString("ContextId", "1");

                    xmlWriter.WriteStartElement("Symbol");
                        xmlWriter.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " TxPDO");
                        try
                        {
                            // Outputs use the hardware output size, inputs above the hardware
                            // input size.
                            if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.TcRuntimeFormat))
                            {
                                Guid typeGuid = Guid.Empty;
                                // The output symbol uses the TcRuntimeFormat view of the same data
                                // type, so its name, declaration and size can differ from the
                                // input symbol's.
                                strType = ((DataType)safetyAliasDevice.DataType).GetXmlName(DataTypeConversionTarget.TcRuntimeFormat, mTcTypeDictionary);

                                if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.TcRuntimeFormat))
                                {
                                    XmlDocumentFragment xmlFragDataType = xmlDocumentFragment.CreateDocumentFragment();
                                    xmlFragDataType.InnerXml = ((DataType)safetyAliasDevice.DataType).GetXmlDecl(DataTypeConversionTarget.TcRuntimeFormat, mTcTypeDictionary);

                                    // This shares addedDataTypesOfAliasDevice with the input area,
                                    // which keeps a type used for both directions from being
                                    // declared twice.
                                    if (!addedDataTypesOfAliasDevice.Contains(strType))
                                    {
                                        addedDataTypesOfAliasDevice.Add(strType);
                                        dataTypesElement.AppendChild(xmlFragDataType);
                                    }

                                    xmlWriter.WriteElementString("BaseType", strType);
                                }
                                else
                                {
                                    mTcTypeDictionary.GetTypeGuid(strType, ref typeGuid);
                                    xmlWriter.WriteStartElement("BaseType");
                                        xmlWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                        xmlWriter.WriteString(strType);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                        }
                        catch
                        {
                            throw new ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInputs - Alias Device - " + safetyAliasDevice.SdsId + ".");
                        }
                    xmlWriter.WriteEndElement(); // Symbol start element
                xmlWriter.WriteEndElement();

                // Connection info data outputs
                if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo) &&
                    mTscSafetyPLC.ConnectionInfoDataSupported)
                {
                    // The connection-info area is written only when the data type offers a
                    // TcRuntimeFormatConnectionInfo name and the safety PLC reports
                    // ConnectionInfoDataSupported.
                    xmlWriter.WriteStartElement("DataArea");
                        xmlWriter.WriteStartElement("AreaNo");
                            xmlWriter.WriteAttributeString("AreaType", "OutputSrc");
                            xmlWriter.WriteString("3");
                        xmlWriter.WriteEndElement();
                        xmlWriter.WriteElementString("Name", "Connection Info Data");
                        xmlWriter.WriteElementString("ContextId", "1");

                        xmlWriter.WriteStartElement("Symbol");
                            xmlWriter.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " Info Data");
                            try
                            {
                                Guid typeGuid = Guid.Empty;
                                // No CanGetXmlName check is needed inside this try, because the
                                // enclosing if already required it for this target.
                                strType = ((DataType)safetyAliasDevice.DataType).GetXmlName(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo, mTcTypeDictionary);

                                if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo))
                                {
                                    XmlDocumentFragment xmlFragDataType = xmlDocumentFragment.CreateDocumentFragment();
                                    xmlFragDataType.InnerXml = ((DataType)safetyAliasDevice.DataType).GetXmlDecl(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo, mTcTypeDictionary);

                                    if (!addedDataTypesOfAliasDevice.Contains(strType))
                                    {
                                        addedDataTypesOfAliasDevice.Add(strType);
                                        dataTypesElement.AppendChild(xmlFragDataType);
                                    }

                                    xmlWriter.WriteElementString("BaseType", strType);
                                }
                                else
                                {
                                    mTcTypeDictionary.GetTypeGuid(strType, ref typeGuid);
                                    xmlWriter.WriteStartElement("BaseType");
                                        xmlWriter.WriteAttributeString("GUID", typeGuid.ToString());
                                        xmlWriter.WriteString(strType);
                                    xmlWriter.WriteEndElement();
                                }
                            }
                            catch
                            {
                                // Failures here name ConnectionInfo and the device's SdsId in the
                                // ArgumentException.
                                throw new ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInfo - Alias Device - " + safetyAliasDevice.SdsId + ".");
                            }
                        xmlWriter.WriteEndElement();
                    xmlWriter.WriteEndElement();
                }
                
                xmlWriter.WriteEndElement(); // DataAreas start element

                //////////////////////////////
                // Write the data pointer links
                // for safety inputs, safety outputs, internal inputs, internal outputs respectively
                xmlWriter.WriteStartElement("DataPointers");

                // A pointer is written only when the device has at least one IO in that direction
                // with a SafetyAny flag and a non-blank DataType. The chained Where calls apply
                // the same filter as the single predicate used earlier. The same four conditions
                // gate the DataPointerValues entries, so every pointer declared here gets a link
                // below.
                if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.In; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                {
                    xmlWriter.WriteStartElement("DataPointer");
                        xmlWriter.WriteElementString("Name", "SafetyInputs");
                        // SafetyInputs and SafetyOutputs point at the plain element types taken
                        // from the device's data type, with PTCIDs 1 and 2 written as hex text.
                        xmlWriter.WriteElementString("Type", ((DataType)safetyAliasDevice.DataType).GetXmlName(DataTypeConversionTarget.DataElementSafeInput, mTcTypeDictionary));
                        xmlWriter.WriteElementString("PTCID", "#x00000001");
                    xmlWriter.WriteEndElement();
                }

                if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.Out; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                {
                    xmlWriter.WriteStartElement("DataPointer");
                        xmlWriter.WriteElementString("Name", "SafetyOutputs");
                        xmlWriter.WriteElementString("Type", ((DataType)safetyAliasDevice.DataType).GetXmlName(DataTypeConversionTarget.DataElementSafeOutput, mTcTypeDictionary));
                        xmlWriter.WriteElementString("PTCID", "#x00000002");
                    xmlWriter.WriteEndElement();
                }

                // The internal-inputs pointer uses the same condition as SafetyInputs, and the
                // internal-outputs pointer the same as SafetyOutputs. In each direction, the plain
                // and coded pointers therefore appear together or not at all.
                if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.In; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                {
                    xmlWriter.WriteStartElement("DataPointer");
                        xmlWriter.WriteElementString("Name", "InternalInputs");
                        // InternalInputs and InternalOutputs (PTCIDs 3 and 4) take their types
                        // from the coded view of the debug or release extension chosen at the top.
                        xmlWriter.WriteElementString("Type", safeAliasDeviceDataTypeExt.GetXmlName(DataTypeConversionTarget.DataElementSafeInputCoded, mTcTypeDictionary));
                        xmlWriter.WriteElementString("PTCID", "#x00000003");
                    xmlWriter.WriteEndElement();
                }

                if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.Out; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                {
                    xmlWriter.WriteStartElement("DataPointer");
                        xmlWriter.WriteElementString("Name", "InternalOutputs");
                        xmlWriter.WriteElementString("Type", safeAliasDeviceDataTypeExt.GetXmlName(DataTypeConversionTarget.DataElementSafeOutputCoded, mTcTypeDictionary));
                        xmlWriter.WriteElementString("PTCID", "#x00000004");
                    xmlWriter.WriteEndElement();
                }

                xmlWriter.WriteEndElement(); // DataPointers start element

                //////////////////////////////
                // Write the name of the instance
                xmlWriter.WriteElementString("InstanceName", safetyAliasDevice.Name + " FSoE Stack");

                //////////////////////////////
                // Write the group the instance belongs to
                xmlWriter.WriteElementString("ParentOTCID", groupObjectId.ToString());

                // InstanceName and ParentOTCID, written just above, name the instance after the
                // device and attach it to groupObjectId, the same id used as OTCID in the
                // data-pointer links. lengthValue is one long reused for every value below. Each
                // block assigns it, writes it to the XML and stores the same number through
                // SetUncodedValue.
                long lengthValue = 0;

                // Values are matched to parameters by Name, and their order differs from the
                // declaration order above. Each uncoded value for the connection collection is
                // stored before the CRC is computed near the end of this section.
                xmlWriter.WriteStartElement("ParameterValues");
                    xmlWriter.WriteStartElement("Value");
                        xmlWriter.WriteElementString("Name", "TraceLevelMax");
                        // TraceLevelMax is set through enumeration text rather than a number.
                        xmlWriter.WriteElementString("EnumText", "tlVerbose"); // TC_EVENT_TRACE_LEVEL::TRACE_LEVEL_VERBOSE
                    xmlWriter.WriteEndElement(); // Value start element
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ConnectionInputsLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TcSaveFormatTmi))
                        {
                            // Bit sizes are rounded up to whole bytes: 17 bits gives (17 + 7) / 8
                            // = 3 bytes, 16 bits gives 2, and 0 bits gives 0. A data type that
                            // cannot report a size for this target yields 0.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TcSaveFormatTmi) + 7) / 8;
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        // The value is stored under the same name, ConnectionInputsLength, that
                        // was registered with id 17.
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ConnectionOutputsLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TcRuntimeFormat))
                        {
                            // Outputs use the TcRuntimeFormat size, as the output data area does.
                            // For example, 64 bits gives (64 + 7) / 8 = 8 bytes.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TcRuntimeFormat) + 7) / 8;
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        // The output length is stored under ConnectionOutputsLength, the name
                        // registered with id 18.
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ConnectionInfoLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo))
                        {
                            // The connection-info length is computed the same way for
                            // TcRuntimeFormatConnectionInfo and is 0 when that size is not
                            // available.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TcRuntimeFormatConnectionInfo) + 7) / 8;
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ErrAckConnected";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // ErrAckConnected is 1 only when IsComErrAckSupported is set and
                        // ComErrAck.Type is LinkType.AliasDevice. Other link types and unsupported
                        // devices give 0.
                        if (safetyAliasDevice.IsComErrAckSupported &&
                            safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                        {
                            lengthValue = 1;
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        // Stored as 1 or 0, like the other BOOL parameters.
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "IsErrAckStandard";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // The default is 1, standard acknowledge. It drops to 0 only when the
                        // linked alias device, looked up by the number in ComErrAck.Value1, has
                        // any SafetyAny flag set. A missing device keeps 1.
                        lengthValue = 1;
                        if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice &&
                            ((mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1))?.SafetyType ?? IoSafetyType.Unknown) & IoSafetyType.SafetyAny) != 0)
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ErrAckGOID";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // ErrAckGOID starts at 0, then takes the group order id of the device's
                        // own group, matched by GroupNode.Caption among the saved group
                        // configurations. If several configurations share that caption, the last
                        // one wins.
                        lengthValue = 0;
                        foreach (GroupConfig gc in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                        {
                            if (gc.GroupNode.Caption == safetyAliasDevice.GroupNode.Caption)
                            {
                                lengthValue = gc.GroupGeneralConfig.GroupOrderId;
                            }
                        }
                        // When the acknowledge is linked to an alias device, the linked device's
                        // group order id replaces the device's own. Example: own group order 3 and
                        // a linked device in a group with order 5 give 5. If the linked device is
                        // not found, ad is null, nothing matches and 3 remains.
                        if (safetyAliasDevice.IsComErrAckSupported && 
                            safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                        {
                            // The linked device is looked up by the number in ComErrAck.Value1. A
                            // null result is handled by the check inside the loop.
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                            
                            foreach (GroupConfig gc in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                            {
                                if (ad != null && gc.GroupNode.Caption == ad.GroupNode.Caption)
                                {
                                    lengthValue = gc.GroupGeneralConfig.GroupOrderId;
                                }
                            }
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ErrAckOffset";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // ErrAckOffset stays 0 unless the acknowledge is linked to a device that
                        // exists and is a StandardAliasDevice.
                        lengthValue = 0;
                        if (safetyAliasDevice.IsComErrAckSupported && 
                            safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                        {
                            AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                            // Error acknowledegment position is based on bit offset of the module alias devices -> data location positon
                            lengthValue = 0;
                            if (ad != null && ad is StandardAliasDevice)
                            {                                
                                // mBitOffsetStandartInputsPerGroup maps each group key to a
                                // dictionary of devices keyed by bit offset. First picks the group
                                // whose dictionary holds this device exactly once. It throws
                                // InvalidOperationException if no group does, and that exception
                                // is not caught in this method.
                                KeyValuePair<uint, Dictionary<uint, AliasDevice>> dataLocationPerGroup = mBitOffsetStandartInputsPerGroup.First((p) => { return p.Value.Count((v) => { return v.Value.SdsId == ad.SdsId; }) == 1; });
                                KeyValuePair<uint, AliasDevice> dataLocation = dataLocationPerGroup.Value.First((kvp) => { return kvp.Value.SdsId == ad.SdsId; });
                                // The inner dictionary key becomes the value; for example, a
                                // linked device stored under key 24 gives ErrAckOffset 24.
                                lengthValue = dataLocation.Key;
                            }
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        // A device without a linked standard acknowledge device therefore stores
                        // 0.
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "IsPartOfCRCDistribution";

                        {
                            // True only when the safety PLC is Activated and its SdsIds contain
                            // this device's SdsId; otherwise false.
                            Boolean isPartOfCRCDistribution = false;

                            if (mTscSafetyPLC.Activated &&
                                        mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
                            {
                                isPartOfCRCDistribution = true;

                            }
                            // The flag is stored as 1 or 0 in the collection and written as
                            // EnumText, from bool.ToString upper-cased, so TRUE or FALSE.
                            lengthValue = Convert.ToInt64(isPartOfCRCDistribution);
                            xmlWriter.WriteElementString("Name", symbolName);
                            xmlWriter.WriteElementString("EnumText", isPartOfCRCDistribution.ToString().ToUpper());
                            _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                        }
                        
                    xmlWriter.WriteEndElement();
                    // More flags might be set once they are shown in GUI
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "MapDiag";
                        // The map flags follow the same pattern: the device property is converted
                        // to a long for the collection and written upper-cased as EnumText. For a
                        // bool, that is 1 with TRUE or 0 with FALSE.
                        lengthValue = Convert.ToInt64(safetyAliasDevice.MapDiag);
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("EnumText", safetyAliasDevice.MapDiag.ToString().ToUpper());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "MapState";
                        lengthValue = Convert.ToInt64(safetyAliasDevice.MapState);
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("EnumText", safetyAliasDevice.MapState.ToString().ToUpper());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "MapInputs";
                        lengthValue = Convert.ToInt64(safetyAliasDevice.MapInputs);
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("EnumText", safetyAliasDevice.MapInputs.ToString().ToUpper());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "ModuleFaultIsComError";
                        // ModuleFaultIsComError takes its value from the device's
                        // ModuleFaultIsComErr property.
                        lengthValue = Convert.ToInt64(safetyAliasDevice.ModuleFaultIsComErr);
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("EnumText", safetyAliasDevice.ModuleFaultIsComErr.ToString().ToUpper());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "MapOutputs";
                        lengthValue = Convert.ToInt64(safetyAliasDevice.MapOutputs);
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("EnumText", safetyAliasDevice.MapOutputs.ToString().ToUpper());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyInputsUncodedLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.DataElementSafeInput))
                        {
                            // Uncoded lengths use the plain element views DataElementSafeInput and
                            // DataElementSafeOutput. For example, 12 bits of safety inputs gives
                            // (12 + 7) / 8 = 2 bytes.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.DataElementSafeInput) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyOutputsUncodedLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.DataElementSafeOutput))
                        {
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.DataElementSafeOutput) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyInputsCodedLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // Coded lengths ask the debug or release extension, not the device's own
                        // data type, so they change with mDebuggingMode.
                        if (safeAliasDeviceDataTypeExt.CanGetBitSize(DataTypeConversionTarget.DataElementSafeInputCoded))
                        {
                            lengthValue = (safeAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.DataElementSafeInputCoded) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyOutputsCodedLength";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safeAliasDeviceDataTypeExt.CanGetBitSize(DataTypeConversionTarget.DataElementSafeOutputCoded))
                        {
                            lengthValue = (safeAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.DataElementSafeOutputCoded) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "IsTimingReference";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // IsTimingReference is written as EnumText only, with no Value element,
                        // while 1 or 0 goes into the collection.
                        if (safetyAliasDevice.UseAsSafeTimerReference)
                        {
                            xmlWriter.WriteElementString("EnumText", "TRUE");
                            lengthValue = 1;
                        }
                        else
                        {
                            xmlWriter.WriteElementString("EnumText", "FALSE");
                            lengthValue = 0;
                        }
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "TimerOffset";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = 0;
                        // TimerOffset is 0 unless the device is the safe timer reference, in which
                        // case TimerByteOffset supplies it.
                        if (safetyAliasDevice.UseAsSafeTimerReference)
                        {
                            lengthValue = TimerByteOffset(safetyAliasDevice);
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.ConnType";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // The connection type, SilLevel and flags come from helper methods of this
                        // class. This method only writes and registers what they return.
                        lengthValue = ConnectionTypeAsIntegerValue(safetyAliasDevice);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.ProtocolVersion";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // ProtocolVersion is a fixed 2 for every device.
                        lengthValue = 2;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.SilLevel";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = SilLevel(safetyAliasDevice);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.Flags";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = SafetyParametersFlags(safetyAliasDevice);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.SizeOfInputMessage";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TcSaveFormatTmi))
                        {
                            // SizeOfInputMessage is computed like ConnectionInputsLength from the
                            // hardware input size. The two values are the same for one device.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TcSaveFormatTmi) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.SizeOfOutputMessage";
                        xmlWriter.WriteElementString("Name", symbolName);
                        if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TcRuntimeFormat))
                        {
                            // SizeOfOutputMessage uses the hardware output size, matching
                            // ConnectionOutputsLength.
                            lengthValue = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TcRuntimeFormat) + 7) / 8; // Byte size
                        }
                        else
                        {
                            lengthValue = 0;
                        }
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.ConnId";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // ConnId, SlaveAddress and WatchDog are taken from the device's
                        // ConnectionNo, SafeAddress and Watchdog, assigned directly to the long.
                        lengthValue = safetyAliasDevice.ConnectionNo;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.SlaveAddress";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = safetyAliasDevice.SafeAddress;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.LengthOfConnectionParameter";
                        xmlWriter.WriteElementString("Name", symbolName);
                        // LengthOfConnectionParameter is also a fixed 2.
                        lengthValue = 2;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.WatchDog";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = safetyAliasDevice.Watchdog;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    // safeUserParaDataSize, first set for the array size in the declaration pass,
                    // is recomputed here for SizeOfUserParaData. Both places report the same
                    // helper result.
                    safeUserParaDataSize = SafeUserParamDataSize(safetyAliasDevice);
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "SafetyParameters.SizeOfUserParaData";
                        xmlWriter.WriteElementString("Name", symbolName);
                        lengthValue = safeUserParaDataSize;
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    // i indexes array elements from 0 to match the LBound written in ArrayInfo.
                    // With three bytes, the names run from SafeUserPara.SafeUserPara[0] to
                    // SafeUserPara.SafeUserPara[2].
                    Int32 i = 0;
                    foreach (byte msg in SafeUserParamData(safetyAliasDevice))
                    {
                        xmlWriter.WriteStartElement("Value");
                            symbolName = "SafeUserPara.SafeUserPara[" + i.ToString() + "]";
                            xmlWriter.WriteElementString("Name", symbolName);
                            if (mTscSafetyPLC.Activated && mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
                            {
                                lengthValue = msg;
                            }
                            else
                            {
                                lengthValue = msg;
                            }
                            xmlWriter.WriteElementString("Value", lengthValue.ToString());
                            // Each byte is registered with id 146 and length 1 in the
                            // user-parameter collection just before its value is set.
                            _SafeUserParaParameters.SetIndexAndDataTypeByteLength(symbolName, 146, 1);
                            // The byte value goes into the user-parameter collection, which is
                            // emitted as InternalParameters4.
                            _SafeUserParaParameters.SetUncodedValue(symbolName, lengthValue);
                        xmlWriter.WriteEndElement();
                        i++;
                    }
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "NumberOfSafeInUserDataElements";
                        // The count uses the same predicate as the element loops. With two
                        // matching inputs it is 2, and DataType_1 and DataType_2 follow. With none
                        // it is 0, and only the placeholder follows.
                        lengthValue = safetyAliasDevice.IOs.Count((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In; });
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "NumberOfSafeOutUserDataElements";
                        lengthValue = safetyAliasDevice.IOs.Count((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; });
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                        _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                    xmlWriter.WriteEndElement();
                    {
                        int iCount = 1;
                        // Input element types are stored twice. The full dotted name goes into the
                        // connection collection, from which the CRC is computed, and the short
                        // DataType_n key goes into the input elements collection.
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In; }))
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeInUserDataElements.DataType_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // ConvertIoDataTypeStringToIntRepresentation turns the IO's
                                // DataType text into the number written as the value.
                                lengthValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                            xmlWriter.WriteEndElement();

                            _SafeInUserDataElementsParameters.SetUncodedValue("DataType_" + iCount, lengthValue);

                            iCount++;
                        }
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeInUserDataElements.DataType_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // The placeholder element gets the number for BIT, so an empty
                                // input list still produces a DataType_1 value in both
                                // collections.
                                lengthValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                            xmlWriter.WriteEndElement();

                            _SafeInUserDataElementsParameters.SetUncodedValue("DataType_" + iCount, lengthValue);
                        }
                    }
                    {
                        int iCount = 1;
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In; }))
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeInUserDataElementsOffsets.Offset_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // Offsets are the IO's BitOffsData, written in the element loop's
                                // numbering order so that Offset_n belongs to DataType_n.
                                lengthValue = io.BitOffsData;
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                // Offsets go only to the offsets collection under the short key.
                                // The data types, by contrast, also reach the connection
                                // collection.
                                _SafeInUserDataElementsOffsetsParameters.SetUncodedValue("Offset_" + iCount, lengthValue);
                            xmlWriter.WriteEndElement();

                            iCount++;
                        }
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeInUserDataElementsOffsets.Offset_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // The placeholder offset is 0.
                                lengthValue = 0;
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeInUserDataElementsOffsetsParameters.SetUncodedValue("Offset_" + iCount, lengthValue);
                            xmlWriter.WriteEndElement();
                        }
                    }
                    {
                        int iCount = 1;
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; }))
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeOutUserDataElementsOffsets.Offset_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // Output offsets come from the BitOffsData of each matching
                                // output, in the same order as the output element numbering.
                                lengthValue = io.BitOffsData;
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeOutUserDataElementsOffsetsParameters.SetUncodedValue("Offset_" + iCount, lengthValue);
                            xmlWriter.WriteEndElement();

                            iCount++;
                        }
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeOutUserDataElementsOffsets.Offset_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                lengthValue = 0;
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeOutUserDataElementsOffsetsParameters.SetUncodedValue("Offset_" + iCount, lengthValue);
                            xmlWriter.WriteEndElement();
                        }
                    }
                    {
                        int iCount = 1;
                        foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out; }))
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeOutUserDataElements.DataType_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                // Output element types are handled like inputs: the full name goes
                                // into the connection collection, the short DataType_n into the
                                // output elements collection, and BIT is used for the placeholder.
                                lengthValue = ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                            xmlWriter.WriteEndElement();

                            _SafeOutUserDataElementsParameters.SetUncodedValue("DataType_" + iCount, lengthValue);

                            iCount++;
                        }
                        if (iCount == 1)
                        {
                            xmlWriter.WriteStartElement("Value");
                                symbolName = "SafeOutUserDataElements.DataType_" + iCount;
                                xmlWriter.WriteElementString("Name", symbolName);
                                lengthValue = ConvertIoDataTypeStringToIntRepresentation("BIT");
                                xmlWriter.WriteElementString("Value", lengthValue.ToString());
                                _SafeConnectionParameters.SetUncodedValue(symbolName, lengthValue);
                            xmlWriter.WriteEndElement();

                            _SafeOutUserDataElementsParameters.SetUncodedValue("DataType_" + iCount, lengthValue);
                        }
                    }
                    xmlWriter.WriteStartElement("Value");
                        symbolName = "CRC";
                        // The CRC is computed after every SetUncodedValue call on the connection
                        // collection in this section. A value stored in that collection after this
                        // line is not covered by the CRC written here.
                        lengthValue = _SafeConnectionParameters.CalculateUncodedParametersCrc();
                        xmlWriter.WriteElementString("Name", symbolName);
                        xmlWriter.WriteElementString("Value", lengthValue.ToString());
                    xmlWriter.WriteEndElement();

                    // Each coded collection's values are written under the InternalParameters name
                    // it was declared with. The pairing of collection and name must match the
                    // declarations in the Parameters section.
                    WriteCodedParameterValues(xmlWriter, _SafeConnectionParameters, "InternalParameters1");
                    WriteCodedParameterValues(xmlWriter, _SafeInUserDataElementsParameters, "InternalParameters2");
                    WriteCodedParameterValues(xmlWriter, _SafeOutUserDataElementsParameters, "InternalParameters3");
                    WriteCodedParameterValues(xmlWriter, _SafeInUserDataElementsOffsetsParameters, "InternalParameters5");
                    WriteCodedParameterValues(xmlWriter, _SafeOutUserDataElementsOffsetsParameters, "InternalParameters6");
                    WriteCodedParameterValues(xmlWriter, _SafeUserParaParameters, "InternalParameters4");

                xmlWriter.WriteEndElement(); // ParameterValues start element

                //////////////////////////////
                // Write the links between the data area and symbols of the safety alias device
                xmlWriter.WriteStartElement("DataAreaSymbolLinks");
                    // CreateTmiString_AddDataAreaSymbolLinkValue writes the device's symbol links
                    // into the open DataAreaSymbolLinks element.
                    CreateTmiString_AddDataAreaSymbolLinkValue(safetyAliasDevice, xmlWriter);
                xmlWriter.WriteEndElement();

                //////////////////////////////
                // Write the links between the source data pointers and the data area of the safety alias device
                xmlWriter.WriteStartElement("DataPointerValues");
                    {
                        // Each link places this device's block in a group area at the running byte
                        // offset held in a class field, then advances that field by the block
                        // size. A later call for another device therefore starts right after it.
                        // Example: offset 10 and a 3-byte block give ByteOffs 10 here and 13 for
                        // the next device.
                        UInt32 dataSizeByte = 0;

                        if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.In; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                        {
                            // The byte size uses the DataElementSafeInput view, the same one
                            // SafetyInputsUncodedLength is computed from.
                            dataSizeByte = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.DataElementSafeInput) + 7) / 8;

                            xmlWriter.WriteStartElement("Value");
                                xmlWriter.WriteElementString("Name", "SafetyInputs");
                                // OTCID is groupObjectId, the same object written as ParentOTCID.
                                // The four entries use areas 5, 6, 7 and 8 for SafetyInputs,
                                // SafetyOutputs, InternalInputs and InternalOutputs.
                                xmlWriter.WriteElementString("OTCID", groupObjectId.ToString());
                                xmlWriter.WriteElementString("AreaNo", "5");
                                // ByteOffs is read before the field is advanced, so it is this
                                // device's start offset.
                                xmlWriter.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyInputsUncoded.ToString());
                                xmlWriter.WriteElementString("ByteSize", dataSizeByte.ToString());
                            xmlWriter.WriteEndElement();

                            // The field advances only when the entry is written. A device without
                            // matching safety inputs leaves the offset unchanged for the next
                            // device.
                            mByteOffsDataPointerLink_SafetyInputsUncoded += dataSizeByte;

                        }

                        if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.Out; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                        {
                            // Outputs use the DataElementSafeOutput size and their own uncoded
                            // offset field, independent of the input one.
                            dataSizeByte = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.DataElementSafeOutput) + 7) / 8;

                            xmlWriter.WriteStartElement("Value");
                                xmlWriter.WriteElementString("Name", "SafetyOutputs");
                                xmlWriter.WriteElementString("OTCID", groupObjectId.ToString());
                                xmlWriter.WriteElementString("AreaNo", "6");
                                xmlWriter.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyOutputsUncoded.ToString());
                                xmlWriter.WriteElementString("ByteSize", dataSizeByte.ToString());
                            xmlWriter.WriteEndElement();

                            mByteOffsDataPointerLink_SafetyOutputsUncoded += dataSizeByte;

                        }

                        if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.In; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                        {
                            // Coded sizes come from the debug or release extension and advance
                            // their own offset fields. Coded and uncoded blocks are therefore laid
                            // out independently of each other.
                            dataSizeByte = (safeAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.DataElementSafeInputCoded) + 7) / 8;

                            xmlWriter.WriteStartElement("Value");
                                xmlWriter.WriteElementString("Name", "InternalInputs");
                                xmlWriter.WriteElementString("OTCID", groupObjectId.ToString());
                                xmlWriter.WriteElementString("AreaNo", "7");
                                xmlWriter.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyInputCoded.ToString());
                                xmlWriter.WriteElementString("ByteSize", dataSizeByte.ToString());
                            xmlWriter.WriteEndElement();

                            mByteOffsDataPointerLink_SafetyInputCoded += dataSizeByte;
                        }

                        if (safetyAliasDevice.IOs.Where((io) => { return io.Direction == IoDirection.Out; }).Where((io) => { return (io.SafetyType & IoSafetyType.SafetyAny) != 0; }).Where((io) => { return !String.IsNullOrWhiteSpace(io.DataType); }).Count() > 0)
                        {
                            dataSizeByte = (safeAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.DataElementSafeOutputCoded) + 7) / 8;

                            xmlWriter.WriteStartElement("Value");
                                xmlWriter.WriteElementString("Name", "InternalOutputs");
                                xmlWriter.WriteElementString("OTCID", groupObjectId.ToString());
                                xmlWriter.WriteElementString("AreaNo", "8");
                                xmlWriter.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyOutputsCoded.ToString());
                                xmlWriter.WriteElementString("ByteSize", dataSizeByte.ToString());
                            xmlWriter.WriteEndElement();

                            mByteOffsDataPointerLink_SafetyOutputsCoded += dataSizeByte;
                        }
                    }
                xmlWriter.WriteEndElement();

                // Closes Module, then TcModuleInstance, so that WriteEndDocument finds nothing
                // left open.
                xmlWriter.WriteEndElement(); // FSoE instance start element
                xmlWriter.WriteEndElement(); // TcModuleInstance start element

                xmlWriter.WriteEndDocument();
            }

            // The finished text is parsed again so the declaration and the DataTypes placeholder
            // can be edited as nodes.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.LoadXml(tmiString.ToString());
            // FirstChild is the declaration from WriteStartDocument; its text is replaced to name
            // UTF-8 instead of the UTF-16 that a writer over a StringBuilder declares. The next
            // statement copies the collected type declarations into the first child of
            // TcModuleInstance, the DataTypes placeholder written first. If nothing was collected,
            // it stays empty.
            xmlDocument.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            ((XmlElement)xmlDocument.SelectSingleNode("TcModuleInstance")).FirstChild.InnerXml = dataTypesElement.InnerXml;

            // Returns the whole document, declaration included, as one string.
            return xmlDocument.InnerXml;
        }
    }
}
