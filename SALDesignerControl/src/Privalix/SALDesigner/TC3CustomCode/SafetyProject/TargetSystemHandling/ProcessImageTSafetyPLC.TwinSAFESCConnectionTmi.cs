/*
 * Builds the XML module-instance description for one safety alias device's connection stack and
 * returns it as a string. The method writes, in this order, parameter declarations, data areas,
 * data pointers, parameter values, data-area symbol links and data-pointer values. While it
 * writes, it feeds six coded-parameter containers: first with index and byte length per entry,
 * then with uncoded values. Those containers emit their coded blocks and supply the CRC. Data-type
 * declarations met while writing the data areas are gathered in a separate XmlDocument and spliced
 * into the leading DataTypes element once the writer is done. The running byte-offset fields for
 * the data-pointer links are advanced on each call, so the order in which devices are processed
 * sets their offsets.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.DataTypeHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{

    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {

        #region Helpers - ProcessImage - Safety Twincat - Master TSC

        /// <summary>
        /// Returns the module-instance XML for safetyAliasDevice as a string. groupObjectId is
        /// written as ParentOTCID and as the OTCID of each data-pointer value, so it must be the
        /// object id of the group that owns the linked areas. Besides its result, the method
        /// advances the four mByteOffsDataPointerLink_* fields by the sizes it links. Any failure
        /// while resolving the types of the connection input, output or info data areas is rethrown
        /// as an ArgumentException naming the device's SdsId.
        /// </summary>
        protected string CreateTmiString_TwinSAFESCConnectionInstance(EventArgs e, SafetyAliasDevice safetyAliasDevice, string groupObjectId)
        {
            // Holds the extended data-type view of the device that supplies the coded
            // (SafetyPlcDataIo / SafetyPlcDataOut) type names and bit sizes. Because a
            // SafetyAliasDeviceDataTypeExtRelease is stored in this variable, that class must
            // derive from SafetyAliasDeviceDataTypeExtDebug.
            SafetyAliasDeviceDataTypeExtDebug safetyAliasDeviceDataTypeExt;

            // mDebuggingMode picks which extended view is built; everything after this point uses
            // it through the same variable, so the rest of the method does not branch on the mode
            // again.
            if (mDebuggingMode)
            {
                safetyAliasDeviceDataTypeExt = new SafetyAliasDeviceDataTypeExtDebug(safetyAliasDevice, mTscSafetyPLC);
            }
            else
            {
                safetyAliasDeviceDataTypeExt = new SafetyAliasDeviceDataTypeExtRelease(safetyAliasDevice, mTscSafetyPLC);
            }

            // Each coded container is filled in two phases. In the declaration phase it receives a
            // name with an index and byte length; in the value phase it receives the uncoded value
            // under a name. At the end it is written out with the WriteCodedParameter* helpers.
            // This one collects the connection-level parameters that later form
            // InternalParameters1 and the CRC.
            CodedConnectionParameterTSC codedConnectionParameterTSC = new CodedConnectionParameterTSC(this, safetyAliasDevice);
            // Receives only values keyed "DataType_n" for the safe input elements. No index is
            // registered on it here; its index is passed directly when its declaration is written.
            CodedConnectionSafeInUserDataElementsParameter codedConnectionSafeInUserDataElementsParameter = new CodedConnectionSafeInUserDataElementsParameter(this, safetyAliasDevice);
            // Output counterpart of the container above, keyed "DataType_n" for the safe output
            // elements and written as InternalParameters3.
            CodedConnectionSafeOutUserDataElementsParameter codedConnectionSafeOutUserDataElementsParameter = new CodedConnectionSafeOutUserDataElementsParameter(this, safetyAliasDevice);
            // Collects the SafeUserPara byte array. It gets one whole-array entry during
            // declaration and one entry per byte during the value phase, and is written as
            // InternalParameters4.
            CodedConnectionSafeUserParaParameter codedInternalParameter4 = new CodedConnectionSafeUserParaParameter(this, safetyAliasDevice);
            // Collects the bit offsets of the safe input elements under index 120 with four bytes
            // each. The same container is written as InternalParameters5.
            CodedConnectionSafeInUserDataElementsOffsetsParameter codedConnectionSafeInUserDataElementsOffsetsParameter = new CodedConnectionSafeInUserDataElementsOffsetsParameter(this, safetyAliasDevice);
            // Output counterpart of the offsets container above, using index 121 and written as
            // InternalParameters6.
            CodedConnectionSafeOutUserDataElementsOffsetsParameter codedConnectionSafeOutUserDataElementsOffsetsParameter = new CodedConnectionSafeOutUserDataElementsOffsetsParameter(this, safetyAliasDevice);

            // A separate document collects the data-type declarations found while writing the data
            // areas. Its DataTypes element is copied into the result after the writer has
            // finished.
            XmlDocument xmlDocument = new XmlDocument();
            XmlElement xmlElementDataTypeDefinitions = xmlDocument.CreateElement("DataTypes");
            xmlDocument.AppendChild(xmlElementDataTypeDefinitions);
            // Tracks the type names already appended to the DataTypes element, so a declaration
            // shared by the input, output and info areas is added once. A SortedSet ignores
            // duplicates, and Contains keeps the append from running twice.
            SortedSet<string> sortedSetUsedTypeNames = new SortedSet<string>();

            // The writer targets a StringBuilder. Written this way, the declaration names utf-16
            // as the encoding, which is why the declaration is rewritten after parsing at the end.
            StringBuilder stringBuilderTmi = new StringBuilder();
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();

            // The using block must close before the builder is read. Disposing the writer flushes
            // it and closes any still-open elements, so the text taken from stringBuilderTmi below
            // is complete.
            using (XmlWriter tmi = XmlWriter.Create(stringBuilderTmi, xmlWriterSettings))
            {
                // WriteStartDocument emits the XML declaration. It becomes FirstChild of the
                // reparsed document, and that node is overwritten at the end.
                tmi.WriteStartDocument();

                tmi.WriteStartElement("TcModuleInstance");

                //empty for maching inner xml of template
                tmi.WriteStartElement("DataTypes");
                tmi.WriteEndElement();

                // The Module element wraps everything from here to the end of the instance:
                // parameters, data areas, pointers and all values.
                tmi.WriteStartElement("Module");
                tmi.WriteAttributeString("GUID", "6976E1EB-C1E5-46E1-9E6D-F81BF991120D");
                tmi.WriteElementString("Name", "TSCMasterStack");
                tmi.WriteStartElement("CLSID");
                tmi.WriteAttributeString("ClassFactory", "TcTSCMasterStack");
                tmi.WriteString("6976E1EB-C1E5-46E1-9E6D-F81BF991120D");
                tmi.WriteEndElement();

                // The single license entry comes from GUID_SPLC_LICENSE, formatted with
                // Guid.ToString() in the default hyphenated form.
                tmi.WriteStartElement("Licenses");
                tmi.WriteStartElement("License");
                tmi.WriteElementString("LicenseId", GUID_SPLC_LICENSE.ToString());
                tmi.WriteEndElement();
                tmi.WriteEndElement();

                tmi.WriteElementString("InitSequence", "SO");

                // Declares context 1 bound to the task whose object id is mTscSafetyPLC.TaskId.
                // Each DataArea written below names ContextId 1, so these ids must stay in step.
                tmi.WriteStartElement("Contexts");
                tmi.WriteStartElement("Context");
                tmi.WriteElementString("Id", "1");
                tmi.WriteStartElement("ManualConfig");
                tmi.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                tmi.WriteEndElement();
                tmi.WriteEndElement();
                tmi.WriteEndElement();

                // Declares the three interfaces the module exposes; each Type element carries a
                // fixed GUID and the interface name as text.
                tmi.WriteStartElement("Interfaces");
                tmi.WriteStartElement("Interface");
                tmi.WriteStartElement("Type");
                tmi.WriteAttributeString("GUID", "00000012-0000-0000-E000-000000000064");
                tmi.WriteString("ITComObject");
                tmi.WriteEndElement();
                tmi.WriteEndElement();
                tmi.WriteStartElement("Interface");
                tmi.WriteStartElement("Type");
                tmi.WriteAttributeString("GUID", "03000012-0000-0000-E000-000000000064");
                tmi.WriteString("ITcADI");
                tmi.WriteEndElement();
                tmi.WriteEndElement();
                tmi.WriteStartElement("Interface");
                tmi.WriteStartElement("Type");
                tmi.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064");
                tmi.WriteString("ITcWatchSource");
                tmi.WriteEndElement();
                tmi.WriteEndElement();
                tmi.WriteEndElement();

                // pdoIndex serves two purposes for each parameter. It is the PTCID written into
                // the XML, and it is the index given to the coded container, so both sides always
                // see the same number for an entry.
                int pdoIndex = 0;
                string parameterName = string.Empty;

                // Each plain parameter below follows the same pattern. It is hidden and read-only,
                // carries a Name, and has a BaseType whose GUID is looked up in mTcTypeDictionary
                // by the type name. It then gets a PTCID and is registered in the coded container
                // with a byte length of 4 for UDINT, 2 for UINT and 1 for BOOL. The PTCIDs are not
                // written in ascending order; each entry carries its own number.
                tmi.WriteStartElement("Parameters");
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ErrAckOffset";
                tmi.WriteElementString("Name", parameterName);
                // The GUID starts as Guid.Empty and is passed by ref so GetTypeGuid can fill it
                // for the named type before it is written as the attribute.
                Guid guidUdint = Guid.Empty;
                string udintString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(udintString, ref guidUdint);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidUdint.ToString()); tmi.WriteString(udintString); tmi.WriteEndElement();
                pdoIndex = 50;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                // Registration uses the same name that is later passed to SetUncodedValue in the
                // value phase, so the name strings in both phases must match exactly for a value
                // to land on its declared entry.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ErrAckGOID";
                tmi.WriteElementString("Name", parameterName);
                Guid guidErrAckGroupObjectId = Guid.Empty;
                string errAckGroupObjectIdString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(errAckGroupObjectIdString, ref guidErrAckGroupObjectId);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidErrAckGroupObjectId.ToString()); tmi.WriteString(errAckGroupObjectIdString); tmi.WriteEndElement();
                pdoIndex = 51;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ErrAckConnected";
                tmi.WriteElementString("Name", parameterName);
                Guid guidErrAckConnected = Guid.Empty;
                string errAckConnectedString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(errAckConnectedString, ref guidErrAckConnected);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidErrAckConnected.ToString()); tmi.WriteString(errAckConnectedString); tmi.WriteEndElement();
                pdoIndex = 48;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "IsErrAckStandard";
                tmi.WriteElementString("Name", parameterName);
                Guid guidErrAckIsStandard = Guid.Empty;
                string errAckIsStandardString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(errAckIsStandardString, ref guidErrAckIsStandard);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidErrAckIsStandard.ToString()); tmi.WriteString(errAckIsStandardString); tmi.WriteEndElement();
                pdoIndex = 49;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // TraceLevelMax uses a fixed type GUID and a hexadecimal PTCID instead of
                // pdoIndex. It is never registered with a coded container in either phase, so no
                // index, length or value for it reaches any container.
                tmi.WriteElementString("Name", "TraceLevelMax");
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", "8007AE3B-86BB-40F2-B385-EF87FCC239A4"); tmi.WriteString("TcTraceLevel"); tmi.WriteEndElement();
                tmi.WriteElementString("PTCID", "#x03002103");
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ConnectionInputsLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidConnectionInputsLength = Guid.Empty;
                string connectionInputsLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(connectionInputsLengthString, ref guidConnectionInputsLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionInputsLength.ToString()); tmi.WriteString(connectionInputsLengthString); tmi.WriteEndElement();
                // This length is filled in the value phase from the ProcessImageInput bit size,
                // rounded up to whole bytes.
                pdoIndex = 17;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ConnectionOutputsLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidConnectionOutputsLength = Guid.Empty;
                string connectionOutputsLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(connectionOutputsLengthString, ref guidConnectionOutputsLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionOutputsLength.ToString()); tmi.WriteString(connectionOutputsLengthString); tmi.WriteEndElement();
                pdoIndex = 18;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ConnectionInfoLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidConnectionInfoLength = Guid.Empty;
                string connectionInfoDataLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(connectionInfoDataLengthString, ref guidConnectionInfoLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionInfoLength.ToString()); tmi.WriteString(connectionInfoDataLengthString); tmi.WriteEndElement();
                pdoIndex = 19;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // The four Map* flags and the other BOOL entries are registered with one byte
                // each; their values are 1 or 0 from Convert.ToUInt32 on a bool.
                parameterName = "MapState";
                tmi.WriteElementString("Name", parameterName);
                Guid guidMapState = Guid.Empty;
                string mapStateString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(mapStateString, ref guidMapState);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidMapState.ToString()); tmi.WriteString(mapStateString); tmi.WriteEndElement();
                pdoIndex = 36;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "MapDiag";
                tmi.WriteElementString("Name", parameterName);
                Guid guidMapDiag = Guid.Empty;
                string mapDiagString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(mapDiagString, ref guidMapDiag);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidMapDiag.ToString()); tmi.WriteString(mapDiagString); tmi.WriteEndElement();
                pdoIndex = 37;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "IsPartOfCRCDistribution";
                tmi.WriteElementString("Name", parameterName);
                Guid guidIsPartOfCRCDistribution = Guid.Empty;
                string isPartOfCRCDistributionString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(isPartOfCRCDistributionString, ref guidIsPartOfCRCDistribution);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidIsPartOfCRCDistribution.ToString()); tmi.WriteString(isPartOfCRCDistributionString); tmi.WriteEndElement();
                pdoIndex = 40;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "ModuleFaultIsComError";
                tmi.WriteElementString("Name", parameterName);
                Guid guidModuleFaultIsComError = Guid.Empty;
                string moduleFaultIsComErrorString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(moduleFaultIsComErrorString, ref guidModuleFaultIsComError);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidModuleFaultIsComError.ToString()); tmi.WriteString(moduleFaultIsComErrorString); tmi.WriteEndElement();
                pdoIndex = 41;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "MapInputs";
                tmi.WriteElementString("Name", parameterName);
                Guid guidMapInputs = Guid.Empty;
                string mapInputsString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(mapInputsString, ref guidMapInputs);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidMapInputs.ToString()); tmi.WriteString(mapInputsString); tmi.WriteEndElement();
                pdoIndex = 38;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "MapOutputs";
                tmi.WriteElementString("Name", parameterName);
                Guid guidMapOutputs = Guid.Empty;
                string mapOutputsString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(mapOutputsString, ref guidMapOutputs);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidMapOutputs.ToString()); tmi.WriteString(mapOutputsString); tmi.WriteEndElement();
                pdoIndex = 39;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // The uncoded safety lengths use the device's DataType, while the coded lengths
                // two parameters further on use the extended view built at the top of the method.
                parameterName = "SafetyInputsUncodedLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidSafetyInputsUncodedLength = Guid.Empty;
                string safetyInputsUncodedLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyInputsUncodedLengthString, ref guidSafetyInputsUncodedLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidSafetyInputsUncodedLength.ToString()); tmi.WriteString(safetyInputsUncodedLengthString); tmi.WriteEndElement();
                pdoIndex = 20;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "SafetyOutputsUncodedLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidSafetyOutputsUncodedLength = Guid.Empty;
                string safetyOutputsUncodedLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyOutputsUncodedLengthString, ref guidSafetyOutputsUncodedLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidSafetyOutputsUncodedLength.ToString()); tmi.WriteString(safetyOutputsUncodedLengthString); tmi.WriteEndElement();
                pdoIndex = 21;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "SafetyInputsCodedLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidSafetyInputsCodedLength = Guid.Empty;
                string safetyInputsCodedLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyInputsCodedLengthString, ref guidSafetyInputsCodedLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidSafetyInputsCodedLength.ToString()); tmi.WriteString(safetyInputsCodedLengthString); tmi.WriteEndElement();
                pdoIndex = 22;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "SafetyOutputsCodedLength";
                tmi.WriteElementString("Name", parameterName);
                Guid guidSafetyOutputsCodedLength = Guid.Empty;
                string safetyOutputsCodedLengthString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyOutputsCodedLengthString, ref guidSafetyOutputsCodedLength);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidSafetyOutputsCodedLength.ToString()); tmi.WriteString(safetyOutputsCodedLengthString); tmi.WriteEndElement();
                pdoIndex = 23;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "IsTimingReference";
                tmi.WriteElementString("Name", parameterName);
                Guid guidIsTimingReference = Guid.Empty;
                string isTimingReferenceString = "BOOL";
                this.mTcTypeDictionary.GetTypeGuid(isTimingReferenceString, ref guidIsTimingReference);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidIsTimingReference.ToString()); tmi.WriteString(isTimingReferenceString); tmi.WriteEndElement();
                // IsTimingReference is registered with one byte; its value comes from
                // UseAsSafeTimerReference.
                pdoIndex = 115;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // CRCPolynom is a two-byte UINT entry; its value stays 0 unless the device is an
                // EsiFsoeAliasDevice.
                parameterName = "CRCPolynom";
                tmi.WriteElementString("Name", parameterName);
                Guid guidCRCPolynom = Guid.Empty;
                string CRCPolynomString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(CRCPolynomString, ref guidCRCPolynom);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidCRCPolynom.ToString()); tmi.WriteString(CRCPolynomString); tmi.WriteEndElement();
                pdoIndex = 118;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);
                tmi.WriteEndElement();
                // All SafetyParameters subitems share index 145. The PTCID for this structured
                // parameter is written only after the last subitem, so pdoIndex must not change
                // inside this block.
                pdoIndex = 145;
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");

                tmi.WriteElementString("Name", "SafetyParameters");
                // Each subitem is registered under the dotted name "SafetyParameters.<Name>". The
                // byte length handed to the coded container is a literal for each subitem and is
                // not taken from the declared SINT or UINT type, so the container's view of each
                // entry's width comes only from these literals.
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "ConnType");
                Guid guidConnType = Guid.Empty;
                string connTypeString = "SINT";
                this.mTcTypeDictionary.GetTypeGuid(connTypeString, ref guidConnType);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidConnType.ToString()); tmi.WriteString(connTypeString); tmi.WriteEndElement();
                // This registration only has an effect together with the value set under the same
                // dotted name in the value phase.
                parameterName = "SafetyParameters.ConnType";
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "ProtocolVersion");
                Guid guidProtocolVersion = Guid.Empty;
                string protocolVersionString = "SINT";
                this.mTcTypeDictionary.GetTypeGuid(protocolVersionString, ref guidProtocolVersion);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidProtocolVersion.ToString()); tmi.WriteString(protocolVersionString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.ProtocolVersion";
                // ProtocolVersion is registered with two bytes; its value is the fixed 2 set in
                // the value phase.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SilLevel");
                Guid guidSilLevel = Guid.Empty;
                string silLevelString = "SINT";
                this.mTcTypeDictionary.GetTypeGuid(silLevelString, ref guidSilLevel);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSilLevel.ToString()); tmi.WriteString(silLevelString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.SilLevel";
                // SilLevel and Flags take their values from the SilLevel and SafetyParametersFlags
                // helpers in the value phase.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "Flags");
                Guid guidSafetyParametersFlags = Guid.Empty;
                string safetyParametersFlagsString = "SINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersFlagsString, ref guidSafetyParametersFlags);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersFlags.ToString()); tmi.WriteString(safetyParametersFlagsString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.Flags";
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SizeOfInputMessage");
                Guid guidSafetyParametersSizeOfInputMessage = Guid.Empty;
                string safetyParametersSizeOfInputMessageString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersSizeOfInputMessageString, ref guidSafetyParametersSizeOfInputMessage);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersSizeOfInputMessage.ToString()); tmi.WriteString(safetyParametersSizeOfInputMessageString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.SizeOfInputMessage";
                // SizeOfInputMessage is given the same rounded-up ProcessImageInput byte count as
                // ConnectionInputsLength.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SizeOfOutputMessage");
                Guid guidSafetyParametersSizeOfOutputMessage = Guid.Empty;
                string safetyParametersSizeOfOutputMessageString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersSizeOfOutputMessageString, ref guidSafetyParametersSizeOfOutputMessage);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersSizeOfOutputMessage.ToString()); tmi.WriteString(safetyParametersSizeOfOutputMessageString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.SizeOfOutputMessage";
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "ConnId");
                Guid guidSafetyParametersConnId = Guid.Empty;
                string safetyParametersConnIdString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersConnIdString, ref guidSafetyParametersConnId);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersConnId.ToString()); tmi.WriteString(safetyParametersConnIdString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.ConnId";
                // ConnId and SlaveAddress are two-byte entries filled from ConnectionNo and
                // SafeAddress.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SlaveAddress");
                Guid guidSafetyParametersSlaveAddress = Guid.Empty;
                string safetyParametersSlaveAddressString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersSlaveAddressString, ref guidSafetyParametersSlaveAddress);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersSlaveAddress.ToString()); tmi.WriteString(safetyParametersSlaveAddressString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.SlaveAddress";
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "LengthOfConnectionParameter");
                Guid guidSafetyParametersLengthOfConnectionParameter = Guid.Empty;
                string safetyParametersLengthOfConnectionParameterString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersLengthOfConnectionParameterString, ref guidSafetyParametersLengthOfConnectionParameter);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersLengthOfConnectionParameter.ToString()); tmi.WriteString(safetyParametersLengthOfConnectionParameterString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.LengthOfConnectionParameter";
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "WatchDog");
                Guid guidSafetyParametersWatchdog = Guid.Empty;
                string safetyParametersWatchdogString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersWatchdogString, ref guidSafetyParametersWatchdog);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersWatchdog.ToString()); tmi.WriteString(safetyParametersWatchdogString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.WatchDog";
                // WatchDog is filled from the device's Watchdog property in the value phase.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SizeOfUserParaData");
                Guid guidSafetyParametersSizeOfUserParaData = Guid.Empty;
                string safetyParametersSizeOfUserParaDataString = "UINT";
                this.mTcTypeDictionary.GetTypeGuid(safetyParametersSizeOfUserParaDataString, ref guidSafetyParametersSizeOfUserParaData);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidSafetyParametersSizeOfUserParaData.ToString()); tmi.WriteString(safetyParametersSizeOfUserParaDataString); tmi.WriteEndElement();
                parameterName = "SafetyParameters.SizeOfUserParaData";
                // This is the last subitem; its value is the same SafeUserParamDataSize that sizes
                // the SafeUserPara array below.
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 2);

                tmi.WriteEndElement();
                // Closing PTCID for SafetyParameters, still 145 from before the subitems.
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteEndElement();
                // SafeUserPara is the one parameter whose PTCID is written before its subitem
                // rather than after it.
                pdoIndex = 146;
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");

                tmi.WriteElementString("Name", "SafeUserPara");
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteStartElement("SubItem");
                tmi.WriteElementString("Name", "SafeUserPara");
                parameterName = "SafeUserPara";
                // This registers the whole array under the bare name "SafeUserPara" with four
                // bytes. The individual bytes are registered later under
                // "SafeUserPara.SafeUserPara[i]" with one byte each and the same index 146.
                codedInternalParameter4.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                Guid typeGuidByte = Guid.Empty;
                string typeString = "BYTE";
                this.mTcTypeDictionary.GetTypeGuid(typeString, ref typeGuidByte);
                tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", typeGuidByte.ToString()); tmi.WriteString(typeString); tmi.WriteEndElement();
                // The array bounds run from 0 to Elements-1, and Elements comes from
                // SafeUserParamDataSize. For example, a size of 6 declares elements 0 through 5,
                // which match the names SafeUserPara[0] through SafeUserPara[5] written in the
                // value phase when SafeUserParamData yields six bytes.
                tmi.WriteStartElement("ArrayInfo");
                int safeUserParaDataSize = SafeUserParamDataSize(safetyAliasDevice);
                tmi.WriteElementString("LBound", "0");
                tmi.WriteElementString("Elements", safeUserParaDataSize.ToString());
                tmi.WriteEndElement();
                // The first end element closes the SubItem and the one after it closes the
                // SafeUserPara Parameter.
                tmi.WriteEndElement();


                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // The element counts are filled in the value phase with the number of IOs that
                // pass the same filter used for the element arrays.
                parameterName = "NumberOfSafeInUserDataElements";
                tmi.WriteElementString("Name", parameterName);
                Guid guidNumberOfSafeInUserDataElements = Guid.Empty;
                string numberOfSafeInUserDataElementsString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(numberOfSafeInUserDataElementsString, ref guidNumberOfSafeInUserDataElements);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidNumberOfSafeInUserDataElements.ToString()); tmi.WriteString(numberOfSafeInUserDataElementsString); tmi.WriteEndElement();
                pdoIndex = 25;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "NumberOfSafeOutUserDataElements";
                tmi.WriteElementString("Name", parameterName);
                Guid guidNumberOfSafeOutUserDataElements = Guid.Empty;
                string numberOfSafeOutUserDataElementsString = "UDINT";
                this.mTcTypeDictionary.GetTypeGuid(numberOfSafeOutUserDataElementsString, ref guidNumberOfSafeOutUserDataElements);
                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidNumberOfSafeOutUserDataElements.ToString()); tmi.WriteString(numberOfSafeOutUserDataElementsString); tmi.WriteEndElement();
                pdoIndex = 32;
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                pdoIndex = 33;
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                // The array subitems are named DataType_1 to DataType_N, in the order the filtered
                // IOs are enumerated. An IO qualifies when its SafetyType shares any bit with
                // IoSafetyType.SafetyAny, its DataType is not null or whitespace, and its
                // Direction is In.
                tmi.WriteElementString("Name", "SafeInUserDataElements");

                // dataTypeCounter starts at 1 and is advanced after each subitem. On leaving the
                // loop it equals the number of qualifying IOs plus one: two inputs give DataType_1
                // and DataType_2 and end at 3.
                int dataTypeCounter = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "DataType_" + dataTypeCounter.ToString());
                    Guid guidDataType = Guid.Empty;
                    string sintString = "SINT";
                    this.mTcTypeDictionary.GetTypeGuid(sintString, ref guidDataType);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataType.ToString()); tmi.WriteString(sintString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeInUserDataElements.DataType_" + dataTypeCounter.ToString();
                    // These element-type entries go into the connection container under the dotted
                    // name. The dedicated input-element container receives only values, under the
                    // short name.
                    codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                    dataTypeCounter++;
                }
                // A counter still at 1 means no IO qualified. A single DataType_1 subitem is then
                // written so the parameter is never an empty structure. Its value is the integer
                // form of "BIT", while NumberOfSafeInUserDataElements still reports 0.
                if (dataTypeCounter == 1)
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "DataType_" + dataTypeCounter.ToString());
                    Guid guidDataType = Guid.Empty;
                    string sintString = "SINT";
                    this.mTcTypeDictionary.GetTypeGuid(sintString, ref guidDataType);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataType.ToString()); tmi.WriteString(sintString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeInUserDataElements.DataType_" + dataTypeCounter.ToString();
                    codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                }

                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                // The offsets structure uses index 120 and the same IO filter and numbering as
                // SafeInUserDataElements, so Offset_n and DataType_n refer to the same IO.
                pdoIndex = 120;
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                tmi.WriteElementString("Name", "SafeInUserDataElementsOffsets");
                dataTypeCounter = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "Offset_" + dataTypeCounter.ToString());
                    Guid guidDataTypeOffset = Guid.Empty;
                    string offsetTypeString = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(offsetTypeString, ref guidDataTypeOffset);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataTypeOffset.ToString()); tmi.WriteString(offsetTypeString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeInUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                    // Offsets are registered only in their dedicated container, with four bytes
                    // each, and not in the connection container.
                    codedConnectionSafeInUserDataElementsOffsetsParameter.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                    dataTypeCounter++;
                }
                // With no qualifying input, one Offset_1 entry is declared; its value is set to 0
                // in the value phase.
                if (dataTypeCounter == 1)
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "Offset_" + dataTypeCounter.ToString());
                    Guid guidDataTypeOffset = Guid.Empty;
                    string offsetTypeString = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(offsetTypeString, ref guidDataTypeOffset);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataTypeOffset.ToString()); tmi.WriteString(offsetTypeString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeInUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                    codedConnectionSafeInUserDataElementsOffsetsParameter.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                }


                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                // Output elements use index 34 and the same filter as the inputs, with Direction
                // Out.
                pdoIndex = 34;
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                tmi.WriteElementString("Name", "SafeOutUserDataElements");
                dataTypeCounter = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "DataType_" + dataTypeCounter.ToString());
                    Guid guidDataType = Guid.Empty;
                    string sintString = "SINT";
                    this.mTcTypeDictionary.GetTypeGuid(sintString, ref guidDataType);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataType.ToString()); tmi.WriteString(sintString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeOutUserDataElements.DataType_" + dataTypeCounter.ToString();
                    codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                    dataTypeCounter++;
                }
                // With no qualifying output, one DataType_1 subitem is declared, matching the
                // input case.
                if (dataTypeCounter == 1)
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "DataType_" + dataTypeCounter.ToString());
                    Guid guidDataType = Guid.Empty;
                    string sintString = "SINT";
                    this.mTcTypeDictionary.GetTypeGuid(sintString, ref guidDataType);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataType.ToString()); tmi.WriteString(sintString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeOutUserDataElements.DataType_" + dataTypeCounter.ToString();
                    codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 1);
                }
                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteEndElement();
                tmi.WriteStartElement("Parameter");
                // Output offsets use index 121 and are registered only in the output-offsets
                // container.
                pdoIndex = 121;
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                tmi.WriteElementString("Name", "SafeOutUserDataElementsOffsets");
                dataTypeCounter = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "Offset_" + dataTypeCounter.ToString());
                    Guid guidDataTypeOffset = Guid.Empty;
                    string offsetTypeString = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(offsetTypeString, ref guidDataTypeOffset);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataTypeOffset.ToString()); tmi.WriteString(offsetTypeString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeOutUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                    codedConnectionSafeOutUserDataElementsOffsetsParameter.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                    dataTypeCounter++;
                }
                // With no qualifying output, one Offset_1 entry is declared; its value is 0.
                if (dataTypeCounter == 1)
                {
                    tmi.WriteStartElement("SubItem");
                    tmi.WriteElementString("Name", "Offset_" + dataTypeCounter.ToString());
                    Guid guidDataTypeOffset = Guid.Empty;
                    string offsetTypeString = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(offsetTypeString, ref guidDataTypeOffset);
                    tmi.WriteStartElement("Type"); tmi.WriteAttributeString("GUID", guidDataTypeOffset.ToString()); tmi.WriteString(offsetTypeString); tmi.WriteEndElement();
                    tmi.WriteEndElement();
                    parameterName = "SafeOutUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                    codedConnectionSafeOutUserDataElementsOffsetsParameter.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                }

                tmi.WriteElementString("PTCID", pdoIndex.ToString());
                tmi.WriteEndElement();
                // The CRC parameter is registered with index 35 and four bytes in the connection
                // container. Its value is computed from that container at the end of the value
                // phase.
                tmi.WriteStartElement("Parameter");
                tmi.WriteAttributeString("HideParameter", "true");
                tmi.WriteAttributeString("ReadOnly", "true");
                parameterName = "CRC";
                tmi.WriteElementString("Name", parameterName);
                Guid guidUINT = Guid.Empty;
                {
                    string t = "UDINT";
                    this.mTcTypeDictionary.GetTypeGuid(t, ref guidUINT);
                    tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidUINT.ToString()); tmi.WriteString(t); tmi.WriteEndElement();
                    pdoIndex = 35;
                    tmi.WriteElementString("PTCID", pdoIndex.ToString());
                    codedConnectionParameterTSC.SetIndexAndDataTypeByteLength(parameterName, pdoIndex, 4);
                    tmi.WriteEndElement();
                    // The coded parameter declarations are written after all the declaration-phase
                    // registrations above. The connection block is written through its own helper
                    // without an explicit index; the others receive their indices (116, 117, 128,
                    // 129, 119) and block names here. At this point codedInternalParameter4 holds
                    // only the whole-array SafeUserPara entry.
                    WriteCodedParametersSafeConnection(tmi, codedConnectionParameterTSC);
                    WriteCodedParameters(tmi, codedConnectionSafeInUserDataElementsParameter, "InternalParameters2", 116);
                    WriteCodedParameters(tmi, codedConnectionSafeOutUserDataElementsParameter, "InternalParameters3", 117);
                    WriteCodedParameters(tmi, codedConnectionSafeInUserDataElementsOffsetsParameter, "InternalParameters5", 128);
                    WriteCodedParameters(tmi, codedConnectionSafeOutUserDataElementsOffsetsParameter, "InternalParameters6", 129);
                    WriteCodedParametersSafeUserPara(tmi, codedInternalParameter4, "InternalParameters4", 119);
                    // Closes the Parameters element that was opened before ErrAckOffset.
                    tmi.WriteEndElement();

                    // Data area 0 is the connection input destination in context 1. Its symbol is
                    // named after ProcessImageAliasDeviceName plus " RxPDO".
                    tmi.WriteStartElement("DataAreas");
                    tmi.WriteStartElement("DataArea");
                    tmi.WriteStartElement("AreaNo");
                    tmi.WriteAttributeString("AreaType", "InputDst");
                    tmi.WriteString("0");
                    tmi.WriteEndElement();
                    tmi.WriteElementString("Name", "ConnectionInputs");
                    tmi.WriteElementString("ContextId", "1");
                    tmi.WriteStartElement("Symbol");
                    tmi.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " RxPDO");

                    try
                    {
                        // If no XML name exists for the ProcessImageInput target, the Symbol is
                        // closed without any BaseType.
                        if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.ProcessImageInput))
                        {
                            Guid guidConnectionInputs = Guid.Empty;
                            // When a declaration exists, the type is defined in the collected
                            // DataTypes block and referenced by name only. When it does not, the
                            // name is resolved to a GUID in mTcTypeDictionary and written as an
                            // attribute.
                            string connectionInputsDataTypeName = safetyAliasDevice.DataType.GetXmlName(DataTypeConversionTarget.ProcessImageInput, this.mTcTypeDictionary);

                            if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.ProcessImageInput))
                            {
                                // The fragment is created from xmlDocument so it can be appended
                                // to that document's DataTypes element. Setting InnerXml parses
                                // the declaration, and this happens before the duplicate check, so
                                // a declaration that fails to parse throws even if its name was
                                // already added.
                                XmlDocumentFragment xmldocFragmentConnectionInputsDataTypeDefinition = xmlDocument.CreateDocumentFragment();
                                xmldocFragmentConnectionInputsDataTypeDefinition.InnerXml = safetyAliasDevice.DataType.GetXmlDecl(DataTypeConversionTarget.ProcessImageInput, this.mTcTypeDictionary);

                                // Only the first declaration seen for a type name is appended;
                                // later ones with the same name are parsed and then discarded.
                                if (!sortedSetUsedTypeNames.Contains(connectionInputsDataTypeName))
                                {
                                    sortedSetUsedTypeNames.Add(connectionInputsDataTypeName);
                                    xmlElementDataTypeDefinitions.AppendChild(xmldocFragmentConnectionInputsDataTypeDefinition);
                                }

                                tmi.WriteElementString("BaseType", connectionInputsDataTypeName);
                            }
                            else
                            {
                                this.mTcTypeDictionary.GetTypeGuid(connectionInputsDataTypeName, ref guidConnectionInputs);
                                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionInputs.ToString()); tmi.WriteString(connectionInputsDataTypeName); tmi.WriteEndElement();
                            }
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInputs - Alias Device - " + safetyAliasDevice.SdsId.ToString() + ".");
                    }

                    tmi.WriteEndElement();
                    tmi.WriteEndElement();

                    // Data area 1 is the connection output source in the same context. Its type is
                    // resolved exactly as for the inputs, but with the ProcessImageOutput target.
                    tmi.WriteStartElement("DataArea");
                    tmi.WriteStartElement("AreaNo");
                    tmi.WriteAttributeString("AreaType", "OutputSrc");
                    tmi.WriteString("1");
                    tmi.WriteEndElement();
                    tmi.WriteElementString("Name", "ConnectionOutputs");
                    tmi.WriteElementString("ContextId", "1");
                    tmi.WriteStartElement("Symbol");
                    tmi.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " TxPDO");

                    try
                    {
                        if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.ProcessImageOutput))
                        {
                            Guid guidConnectionOutputs = Guid.Empty;
                            string connectionOutputsDataTypeName = safetyAliasDevice.DataType.GetXmlName(DataTypeConversionTarget.ProcessImageOutput, this.mTcTypeDictionary);

                            if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.ProcessImageOutput))
                            {
                                XmlDocumentFragment xmldocFragmentConnectionOutputsDataTypeDefinition = xmlDocument.CreateDocumentFragment();
                                xmldocFragmentConnectionOutputsDataTypeDefinition.InnerXml = safetyAliasDevice.DataType.GetXmlDecl(DataTypeConversionTarget.ProcessImageOutput, this.mTcTypeDictionary);

                                // The duplicate check uses the same set as the input area, so if
                                // inputs and outputs share a type name, the declaration appears
                                // once.
                                if (!sortedSetUsedTypeNames.Contains(connectionOutputsDataTypeName))
                                {
                                    sortedSetUsedTypeNames.Add(connectionOutputsDataTypeName);
                                    xmlElementDataTypeDefinitions.AppendChild(xmldocFragmentConnectionOutputsDataTypeDefinition);
                                }

                                tmi.WriteElementString("BaseType", connectionOutputsDataTypeName);
                            }
                            else
                            {
                                this.mTcTypeDictionary.GetTypeGuid(connectionOutputsDataTypeName, ref guidConnectionOutputs);
                                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionOutputs.ToString()); tmi.WriteString(connectionOutputsDataTypeName); tmi.WriteEndElement();
                            }
                        }
                    }
                    catch
                    {
                        throw new System.ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInputs - Alias Device - " + safetyAliasDevice.SdsId.ToString() + ".");
                    }

                    tmi.WriteEndElement();
                    tmi.WriteEndElement();

                    // The info data area, number 3, is written only when the device has a
                    // TSCDataInfo type name and the safety PLC reports
                    // ConnectionInfoDataSupported; otherwise DataAreas holds just areas 0 and 1.
                    if (safetyAliasDevice.DataType.CanGetXmlName(DataTypeConversionTarget.TSCDataInfo)
                        && mTscSafetyPLC.ConnectionInfoDataSupported
                        )
                    {
                        tmi.WriteStartElement("DataArea");
                        tmi.WriteStartElement("AreaNo");
                        tmi.WriteAttributeString("AreaType", "OutputSrc");
                        tmi.WriteString("3");
                        tmi.WriteEndElement();
                        tmi.WriteElementString("Name", "Connection Info Data");
                        tmi.WriteElementString("ContextId", "1");
                        tmi.WriteStartElement("Symbol");
                        tmi.WriteElementString("Name", ProcessImageAliasDeviceName(safetyAliasDevice) + " Info Data");

                        try
                        {
                            Guid guidConnectionInfoData = Guid.Empty;
                            // Inside this block the XML name is requested without another
                            // CanGetXmlName check, because the enclosing condition has already
                            // made it.
                            string connectionInfoDataDataTypeName = safetyAliasDevice.DataType.GetXmlName(DataTypeConversionTarget.TSCDataInfo, this.mTcTypeDictionary);

                            if (safetyAliasDevice.DataType.CanGetXmlDecl(DataTypeConversionTarget.TSCDataInfo))
                            {
                                XmlDocumentFragment xmldocFragmentConnectionInfoDataTypeDefinition = xmlDocument.CreateDocumentFragment();
                                xmldocFragmentConnectionInfoDataTypeDefinition.InnerXml = safetyAliasDevice.DataType.GetXmlDecl(DataTypeConversionTarget.TSCDataInfo, this.mTcTypeDictionary);

                                if (!sortedSetUsedTypeNames.Contains(connectionInfoDataDataTypeName))
                                {
                                    sortedSetUsedTypeNames.Add(connectionInfoDataDataTypeName);
                                    xmlElementDataTypeDefinitions.AppendChild(xmldocFragmentConnectionInfoDataTypeDefinition);
                                }

                                tmi.WriteElementString("BaseType", connectionInfoDataDataTypeName);
                            }
                            else
                            {
                                this.mTcTypeDictionary.GetTypeGuid(connectionInfoDataDataTypeName, ref guidConnectionInfoData);
                                tmi.WriteStartElement("BaseType"); tmi.WriteAttributeString("GUID", guidConnectionInfoData.ToString()); tmi.WriteString(connectionInfoDataDataTypeName); tmi.WriteEndElement();
                            }
                        }
                        catch
                        {
                            throw new System.ArgumentException("ProcessImageSafetyPLC - DataArea - ConnectionInfo - Alias Device - " + safetyAliasDevice.SdsId.ToString() + ".");
                        }

                        tmi.WriteEndElement();
                        tmi.WriteEndElement();
                    }

                    // Closes DataAreas, opened before area 0.
                    tmi.WriteEndElement();

                    // Each data pointer is written only when at least one IO passes the safety,
                    // non-blank-type and direction filter. The same conditions gate the
                    // DataPointerValues at the end, so every declared pointer gets a matching
                    // value entry.
                    tmi.WriteStartElement("DataPointers");
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        tmi.WriteStartElement("DataPointer");
                        tmi.WriteElementString("Name", "SafetyInputs");
                        // SafetyInputs takes its type name from the device's DataType for
                        // SafetyProcessImageInput and has PTCID 1.
                        tmi.WriteElementString("Type", safetyAliasDevice.DataType.GetXmlName(DataTypeConversionTarget.SafetyProcessImageInput, this.mTcTypeDictionary));
                        tmi.WriteElementString("PTCID", "#x00000001");
                        tmi.WriteEndElement();
                    }
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        tmi.WriteStartElement("DataPointer");
                        tmi.WriteElementString("Name", "SafetyOutputs");
                        tmi.WriteElementString("Type", safetyAliasDevice.DataType.GetXmlName(DataTypeConversionTarget.SafetyProcessImageOutput, this.mTcTypeDictionary));
                        tmi.WriteElementString("PTCID", "#x00000002");
                        tmi.WriteEndElement();
                    }
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        tmi.WriteStartElement("DataPointer");
                        tmi.WriteElementString("Name", "InternalInputs");
                        // InternalInputs and InternalOutputs take their type names from the
                        // extended view, the coded forms, instead of from the device's DataType.
                        tmi.WriteElementString("Type", safetyAliasDeviceDataTypeExt.GetXmlName(DataTypeConversionTarget.SafetyPlcDataIo, this.mTcTypeDictionary));
                        tmi.WriteElementString("PTCID", "#x00000003");
                        tmi.WriteEndElement();
                    }
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        tmi.WriteStartElement("DataPointer");
                        tmi.WriteElementString("Name", "InternalOutputs");
                        tmi.WriteElementString("Type", safetyAliasDeviceDataTypeExt.GetXmlName(DataTypeConversionTarget.SafetyPlcDataOut, this.mTcTypeDictionary));
                        tmi.WriteElementString("PTCID", "#x00000004");
                        tmi.WriteEndElement();
                    }
                    tmi.WriteEndElement();
                    // The instance name is the device's Name followed by a fixed suffix.
                    tmi.WriteElementString("InstanceName", safetyAliasDevice.Name + " FSoE Stack");
                    tmi.WriteElementString("ParentOTCID", groupObjectId.ToString());


                    // value is reused for every entry in the value phase. It is written as decimal
                    // text and, for most entries, also passed to SetUncodedValue under the same
                    // name that was registered in the declaration phase.
                    long value;

                    
                    // ParameterValues lists entries in a different order from the declarations;
                    // entries are matched by Name, not by position.
                    tmi.WriteStartElement("ParameterValues");
                    tmi.WriteStartElement("Value");
                    // TraceLevelMax is given as enum text and is not passed to any coded
                    // container.
                    tmi.WriteElementString("Name", "TraceLevelMax");
                    tmi.WriteElementString("EnumText", "tlVerbose");
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ConnectionInputsLength";
                    tmi.WriteElementString("Name", parameterName);
                    // Byte lengths round the bit size up to whole bytes with (bits + 7) / 8. For
                    // example, 17 bits gives 24 / 8 = 3, and 16 bits gives 23 / 8 = 2. When the
                    // size cannot be computed, the length is 0.
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageInput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageInput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ConnectionOutputsLength";
                    tmi.WriteElementString("Name", parameterName);
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageOutput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageOutput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ConnectionInfoLength";
                    tmi.WriteElementString("Name", parameterName);
                    // ConnectionInfoLength is computed even when the info data area was not
                    // written above; it is then whatever the TSCDataInfo bit size gives, or 0.
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.TSCDataInfo))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.TSCDataInfo) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ErrAckConnected";
                    tmi.WriteElementString("Name", parameterName);
                    // The value is 1 only when the device supports a communication error
                    // acknowledge and that acknowledge is linked to another alias device; every
                    // other configuration gives 0.
                    if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                    {
                        value = 1;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    // ErrAckStandard
                    tmi.WriteStartElement("Value");
                    parameterName = "IsErrAckStandard";
                    tmi.WriteElementString("Name", parameterName);
                    // The value starts at 1 and drops to 0 only under the condition that follows.
                    value = 1;
                    // value is 1 unless the error acknowledge links to an alias device whose
                    // SafetyType has any IoSafetyType.SafetyAny flag set. A missing device keeps 1.
                    if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice
                        && ((mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1))?.SafetyType ?? IoSafetyType.Unknown) & IoSafetyType.SafetyAny) != 0)
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ErrAckGOID";
                    tmi.WriteElementString("Name", parameterName);
                    // ErrAckGOID starts at 0 and takes the GroupOrderId of the saved group config
                    // whose GroupNode caption equals this device's group caption. The loop does
                    // not stop at the first hit, so if several configs share a caption, the last
                    // one wins.
                    value = 0;
                    var groupConfigsSaved = mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved;
                    foreach (var groupConfig in groupConfigsSaved)
                    {
                        if (groupConfig.GroupNode.Caption == safetyAliasDevice.GroupNode.Caption)
                            value = groupConfig.GroupGeneralConfig.GroupOrderId;
                    }
                    // When the acknowledge is linked to an alias device, the search is repeated
                    // for the linked device's group, and a match there overrides the value from
                    // the device's own group. If the linked device is not found, or none of its
                    // group captions match, the device's own group value stays.
                    if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                    {
                        AliasDevice errAckAliasDevice = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                        var errAckGroupConfigs = mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved;
                        foreach (var errAckGroupConfig in errAckGroupConfigs)
                        {
                            if (errAckAliasDevice != null && errAckGroupConfig.GroupNode.Caption == errAckAliasDevice.GroupNode.Caption)
                                value = errAckGroupConfig.GroupGeneralConfig.GroupOrderId;
                        }
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ErrAckOffset";
                    tmi.WriteElementString("Name", parameterName);
                    // ErrAckOffset stays 0 unless the acknowledge is linked to an alias device
                    // that is a StandardAliasDevice.
                    value = 0;
                    if (safetyAliasDevice.IsComErrAckSupported && safetyAliasDevice.ComErrAck.Type == SafetyAliasDeviceComErrAck.LinkType.AliasDevice)
                    {
                        AliasDevice ad = mSafetyProjectNode.AliasDeviceDirectory.GetAliasDevice(Convert.ToInt32(safetyAliasDevice.ComErrAck.Value1));
                        value = 0;
                        if (ad != null && ad is StandardAliasDevice)
                        {
                            // This finds the first group in mBitOffsetStandartInputsPerGroup whose
                            // dictionary holds exactly one entry for the linked device's SdsId,
                            // then uses that entry's key as the value. First throws if no group
                            // meets that condition, so the linked standard device must already be
                            // present in that map before this method runs.
                            var dictPerGroup = mBitOffsetStandartInputsPerGroup.First(p => p.Value.Count(v => v.Value.SdsId == ad.SdsId) == 1);
                            var offsetEntry = dictPerGroup.Value.First(kvp => kvp.Value.SdsId == ad.SdsId);
                            value = offsetEntry.Key;
                        }
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "IsPartOfCRCDistribution";
                    {
                        // The flag is true only when the safety PLC is activated and its SdsIds
                        // list contains this device.
                        bool isActivatedAndTscDevice = false;
                        if (mTscSafetyPLC.Activated && mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
                        {
                            isActivatedAndTscDevice = true;
                        }
                        value = Convert.ToUInt32(isActivatedAndTscDevice);
                    }
                    tmi.WriteElementString("Name", parameterName);
                    // This entry is written as EnumText TRUE or FALSE rather than as a numeric
                    // Value, while the coded container still receives 1 or 0.
                    tmi.WriteElementString("EnumText", (value == 1 ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "MapDiag";
                    // Each Map* flag and ModuleFaultIsComError follows the same pattern:
                    // Convert.ToUInt32 turns the bool into 1 or 0 for the container, and the XML
                    // receives TRUE or FALSE.
                    value = Convert.ToUInt32(safetyAliasDevice.MapDiag);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("EnumText", (safetyAliasDevice.MapDiag ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "MapState";
                    value = Convert.ToUInt32(safetyAliasDevice.MapState);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("EnumText", (safetyAliasDevice.MapState ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "MapInputs";
                    value = Convert.ToUInt32(safetyAliasDevice.MapInputs);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("EnumText", (safetyAliasDevice.MapInputs ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "ModuleFaultIsComError";
                    value = Convert.ToUInt32(safetyAliasDevice.ModuleFaultIsComErr);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("EnumText", (safetyAliasDevice.ModuleFaultIsComErr ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "MapOutputs";
                    value = Convert.ToUInt32(safetyAliasDevice.MapOutputs);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("EnumText", (safetyAliasDevice.MapOutputs ? "TRUE" : "FALSE"));
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyInputsUncodedLength";
                    tmi.WriteElementString("Name", parameterName);
                    // The uncoded safety input length is the SafetyProcessImageInput size of the
                    // device's DataType, rounded up to bytes. It is 0 when the size cannot be
                    // computed, for example when there are no safety inputs.
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SafetyProcessImageInput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProcessImageInput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyOutputsUncodedLength";
                    tmi.WriteElementString("Name", parameterName);
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.SafetyProcessImageOutput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProcessImageOutput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyInputsCodedLength";
                    tmi.WriteElementString("Name", parameterName);
                    // The coded lengths use the extended view's SafetyPlcDataIo and
                    // SafetyPlcDataOut sizes. The same sizes become the ByteSize of the
                    // InternalInputs and InternalOutputs data-pointer values below.
                    if (safetyAliasDeviceDataTypeExt.CanGetBitSize(DataTypeConversionTarget.SafetyPlcDataIo))
                    {
                        value = (safetyAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.SafetyPlcDataIo) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyOutputsCodedLength";
                    tmi.WriteElementString("Name", parameterName);
                    if (safetyAliasDeviceDataTypeExt.CanGetBitSize(DataTypeConversionTarget.SafetyPlcDataOut))
                    {
                        value = (safetyAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.SafetyPlcDataOut) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "IsTimingReference";
                    tmi.WriteElementString("Name", parameterName);
                    // IsTimingReference is written as enum text like the flags above; only
                    // UseAsSafeTimerReference decides it.
                    if (safetyAliasDevice.UseAsSafeTimerReference)
                    {
                        tmi.WriteElementString("EnumText", "TRUE");
                        value = 1;
                    }
                    else
                    {
                        tmi.WriteElementString("EnumText", "FALSE");
                        value = 0;
                    }
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "CRCPolynom";
                    tmi.WriteElementString("Name", parameterName);
                    value = 0;
                    // Only an EsiFsoeAliasDevice supplies CustomGeneratorPolynomial; every other
                    // device type keeps 0.
                    if (safetyAliasDevice is EsiFsoeAliasDevice)
                    {
                        value = (safetyAliasDevice as EsiFsoeAliasDevice).CustomGeneratorPolynomial;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.ConnType";
                    tmi.WriteElementString("Name", parameterName);
                    // The connection type, SIL level and flags come from helper methods on this
                    // class and go into the SafetyParameters subitems declared at index 145.
                    value = ConnectionTypeAsIntegerValue(safetyAliasDevice);
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.ProtocolVersion";
                    tmi.WriteElementString("Name", parameterName);
                    value = 2;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.SilLevel";
                    tmi.WriteElementString("Name", parameterName);
                    value = SilLevel(safetyAliasDevice);
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.Flags";
                    tmi.WriteElementString("Name", parameterName);
                    value = SafetyParametersFlags(safetyAliasDevice);
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.SizeOfInputMessage";
                    tmi.WriteElementString("Name", parameterName);
                    // SizeOfInputMessage and SizeOfOutputMessage repeat the ConnectionInputsLength
                    // and ConnectionOutputsLength computations, so each pair carries the same byte
                    // count.
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageInput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageInput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.SizeOfOutputMessage";
                    tmi.WriteElementString("Name", parameterName);
                    if (safetyAliasDevice.DataType.CanGetBitSize(DataTypeConversionTarget.ProcessImageOutput))
                    {
                        value = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.ProcessImageOutput) + 7) / 8;
                    }
                    else
                    {
                        value = 0;
                    }
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.ConnId";
                    tmi.WriteElementString("Name", parameterName);
                    // ConnId and SlaveAddress copy ConnectionNo and SafeAddress unchanged; both
                    // were registered as two-byte entries.
                    value = safetyAliasDevice.ConnectionNo;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.SlaveAddress";
                    tmi.WriteElementString("Name", parameterName);
                    value = safetyAliasDevice.SafeAddress;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.LengthOfConnectionParameter";
                    tmi.WriteElementString("Name", parameterName);
                    value = 2;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.WatchDog";
                    tmi.WriteElementString("Name", parameterName);
                    value = safetyAliasDevice.Watchdog;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    // This second SafeUserParamDataSize call must give the same number as the
                    // first one, which set the array's Elements count, for the declared size and
                    // this value to agree.
                    int safeUserParaDataSize2 = SafeUserParamDataSize(safetyAliasDevice);
                    tmi.WriteStartElement("Value");
                    parameterName = "SafetyParameters.SizeOfUserParaData";
                    tmi.WriteElementString("Name", parameterName);
                    value = (uint)safeUserParaDataSize2;
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    // index3 numbers the bytes from 0, matching the LBound of 0 declared for the
                    // array.
                    int index3 = 0;
                    foreach (byte safeParaByte in SafeUserParamData(safetyAliasDevice))
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeUserPara.SafeUserPara[" + index3.ToString() + "]";
                        tmi.WriteElementString("Name", parameterName);
                        if (mTscSafetyPLC.Activated && mTscSafetyPLC.SdsIds.Contains(safetyAliasDevice.SdsId))
                        {
                            value = safeParaByte;
                        }
                        else
                        {
                            value = safeParaByte;
                        }
                        tmi.WriteElementString("Value", value.ToString());
                        // Each byte is registered (index 146, one byte) immediately before its
                        // value is set, because these per-element names were not registered during
                        // the declaration phase. codedInternalParameter4 therefore ends up with
                        // the whole-array entry plus one entry for each byte yielded by
                        // SafeUserParamData.
                        codedInternalParameter4.SetIndexAndDataTypeByteLength(parameterName, 146, 1);
                        codedInternalParameter4.SetUncodedValue(parameterName, value);
                        tmi.WriteEndElement();
                        index3++;
                    }
                    tmi.WriteStartElement("Value");
                    parameterName = "NumberOfSafeInUserDataElements";
                    // The count uses the same filter as the element arrays. It is 0 when no input
                    // qualifies, even though one fallback DataType_1 element was declared.
                    value = (uint)safetyAliasDevice.IOs.Count(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    tmi.WriteStartElement("Value");
                    parameterName = "NumberOfSafeOutUserDataElements";
                    value = (uint)safetyAliasDevice.IOs.Count(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out);
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("Value", value.ToString());
                    codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                    tmi.WriteEndElement();
                    dataTypeCounter = 1;
                    // Input element types are enumerated in the same filtered order as in the
                    // declaration phase, so DataType_n here matches DataType_n there. Each value
                    // is written to the connection container under the dotted name and to the
                    // input-element container under the short name.
                    foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeInUserDataElements.DataType_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = this.ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                        codedConnectionSafeInUserDataElementsParameter.SetUncodedValue("DataType_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                        dataTypeCounter++;
                    }
                    // With no qualifying input, the fallback DataType_1 gets the integer form of
                    // "BIT" in both containers, matching the single subitem declared earlier.
                    if (dataTypeCounter == 1)
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeInUserDataElements.DataType_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                        codedConnectionSafeInUserDataElementsParameter.SetUncodedValue("DataType_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                    }
                    dataTypeCounter = 1;
                    // Input offsets are the IOs' BitOffsData values cast to uint. They go only to
                    // the offsets container, keyed "Offset_n" in the same order as the element
                    // types.
                    foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In))
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeInUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = (uint)io.BitOffsData;
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionSafeInUserDataElementsOffsetsParameter.SetUncodedValue("Offset_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                        dataTypeCounter++;
                    }
                    // With no qualifying input, the fallback Offset_1 is given 0.
                    if (dataTypeCounter == 1)
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeInUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = (uint)0;
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionSafeInUserDataElementsOffsetsParameter.SetUncodedValue("Offset_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                    }
                    dataTypeCounter = 1;
                    // Output offsets are written before the output element types; each goes only
                    // to the output-offsets container, keyed "Offset_n".
                    foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeOutUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = (uint)io.BitOffsData;
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionSafeOutUserDataElementsOffsetsParameter.SetUncodedValue("Offset_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                        dataTypeCounter++;
                    }
                    // With no qualifying output, the fallback Offset_1 is given 0.
                    if (dataTypeCounter == 1)
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeOutUserDataElementsOffsets.Offset_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = (uint)0;
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionSafeOutUserDataElementsOffsetsParameter.SetUncodedValue("Offset_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                    }
                    dataTypeCounter = 1;
                    // Output element types go to the connection container under the dotted name
                    // and to the output-element container under "DataType_n".
                    foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0 && !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out))
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeOutUserDataElements.DataType_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = this.ConvertIoDataTypeStringToIntRepresentation(io.DataType);
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                        codedConnectionSafeOutUserDataElementsParameter.SetUncodedValue("DataType_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                        dataTypeCounter++;
                    }
                    // With no qualifying output, the fallback DataType_1 gets the integer form of
                    // "BIT".
                    if (dataTypeCounter == 1)
                    {
                        tmi.WriteStartElement("Value");
                        parameterName = "SafeOutUserDataElements.DataType_" + dataTypeCounter.ToString();
                        tmi.WriteElementString("Name", parameterName);
                        value = this.ConvertIoDataTypeStringToIntRepresentation("BIT");
                        tmi.WriteElementString("Value", value.ToString());
                        codedConnectionParameterTSC.SetUncodedValue(parameterName, value);
                        codedConnectionSafeOutUserDataElementsParameter.SetUncodedValue("DataType_" + dataTypeCounter.ToString(), value);
                        tmi.WriteEndElement();
                    }
                    tmi.WriteStartElement("Value");
                    parameterName = "CRC";
                    // The CRC is computed after every SetUncodedValue call on the connection
                    // container in this method. It is written only to the XML and is not itself
                    // passed to SetUncodedValue.
                    value = codedConnectionParameterTSC.CalculateUncodedParametersCrc();
                    tmi.WriteElementString("Name", parameterName);
                    tmi.WriteElementString("Value", value.ToString());
                    tmi.WriteEndElement();
                    // The coded value blocks are written last, once every container has received
                    // all its uncoded values. Their block names match the ones used when the
                    // declarations were written.
                    WriteCodedParameterValues(tmi, codedConnectionParameterTSC, "InternalParameters1");
                    WriteCodedParameterValues(tmi, codedConnectionSafeInUserDataElementsParameter, "InternalParameters2");
                    WriteCodedParameterValues(tmi, codedConnectionSafeOutUserDataElementsParameter, "InternalParameters3");
                    WriteCodedParameterValues(tmi, codedConnectionSafeInUserDataElementsOffsetsParameter, "InternalParameters5");
                    WriteCodedParameterValues(tmi, codedConnectionSafeOutUserDataElementsOffsetsParameter, "InternalParameters6");
                    WriteCodedParameterValues(tmi, codedInternalParameter4, "InternalParameters4");

                    // Closes ParameterValues.
                    tmi.WriteEndElement();

                    tmi.WriteStartElement("DataAreaSymbolLinks");
                    // The symbol links for the data areas written above are produced by a separate
                    // helper inside their own element.
                    CreateTmiString_AddDataAreaSymbolLinkValue(safetyAliasDevice, tmi);
                    tmi.WriteEndElement();

                    tmi.WriteStartElement("DataPointerValues");

                    // The byteOffset* locals hold the byte size of each linked region: bits
                    // rounded up as (bits + 7) / 8. They remain 0 when the pointer is skipped, so
                    // a skipped pointer does not move its running offset.
                    uint byteOffsetSafetyInputs = 0;
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        byteOffsetSafetyInputs = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProcessImageInput) + 7) / 8;
                        tmi.WriteStartElement("Value");
                        tmi.WriteElementString("Name", "SafetyInputs");
                        tmi.WriteElementString("OTCID", groupObjectId.ToString());
                        tmi.WriteElementString("AreaNo", "5");
                        // ByteOffs is the running field for this area. After writing, the field is
                        // advanced by the size, so the next device placed in the same area starts
                        // where this one ends. For example, a first device of 3 bytes sits at
                        // offset 0 and moves the field to 3, so the next device starts at 3. The
                        // fields are not reset in this method.
                        tmi.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyInputsUncoded.ToString());
                        tmi.WriteElementString("ByteSize", byteOffsetSafetyInputs.ToString());
                        tmi.WriteEndElement();
                        mByteOffsDataPointerLink_SafetyInputsUncoded += byteOffsetSafetyInputs;
                    }
                    uint byteOffsetSafetyOutputs = 0;
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        byteOffsetSafetyOutputs = (safetyAliasDevice.DataType.GetBitSize(DataTypeConversionTarget.SafetyProcessImageOutput) + 7) / 8;
                        tmi.WriteStartElement("Value");
                        tmi.WriteElementString("Name", "SafetyOutputs");
                        tmi.WriteElementString("OTCID", groupObjectId.ToString());
                        // The four pointer values link areas 5 to 8 of the object groupObjectId.
                        // Each uses its own running offset field.
                        tmi.WriteElementString("AreaNo", "6");
                        tmi.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyOutputsUncoded.ToString());
                        tmi.WriteElementString("ByteSize", byteOffsetSafetyOutputs.ToString());
                        tmi.WriteEndElement();
                        mByteOffsDataPointerLink_SafetyOutputsUncoded += byteOffsetSafetyOutputs;
                    }
                    uint byteOffsetSafetyInputCoded = 0;
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.In).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        // The coded sizes come from the extended view and match the
                        // SafetyInputsCodedLength and SafetyOutputsCodedLength values given above
                        // when those sizes are computable.
                        byteOffsetSafetyInputCoded = (safetyAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.SafetyPlcDataIo) + 7) / 8;
                        tmi.WriteStartElement("Value");
                        tmi.WriteElementString("Name", "InternalInputs");
                        tmi.WriteElementString("OTCID", groupObjectId.ToString());
                        tmi.WriteElementString("AreaNo", "7");
                        tmi.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyInputCoded.ToString());
                        tmi.WriteElementString("ByteSize", byteOffsetSafetyInputCoded.ToString());
                        tmi.WriteEndElement();
                        mByteOffsDataPointerLink_SafetyInputCoded += byteOffsetSafetyInputCoded;
                    }
                    uint byteOffsetSafetyOutputCoded = 0;
                    if (safetyAliasDevice.IOs.Where(io => io.Direction == IoDirection.Out).Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0).Where(io => !string.IsNullOrWhiteSpace(io.DataType)).Count() > 0)
                    {
                        byteOffsetSafetyOutputCoded = (safetyAliasDeviceDataTypeExt.GetBitSize(DataTypeConversionTarget.SafetyPlcDataOut) + 7) / 8;
                        tmi.WriteStartElement("Value");
                        tmi.WriteElementString("Name", "InternalOutputs");
                        tmi.WriteElementString("OTCID", groupObjectId.ToString());
                        tmi.WriteElementString("AreaNo", "8");
                        tmi.WriteElementString("ByteOffs", mByteOffsDataPointerLink_SafetyOutputsCoded.ToString());
                        tmi.WriteElementString("ByteSize", byteOffsetSafetyOutputCoded.ToString());
                        tmi.WriteEndElement();
                        mByteOffsDataPointerLink_SafetyOutputsCoded += byteOffsetSafetyOutputCoded;
                    }
                    // Closes DataPointerValues.
                    tmi.WriteEndElement();

                    // Closes the Module element, and the end element after it closes
                    // TcModuleInstance.
                    tmi.WriteEndElement();

                    tmi.WriteEndElement();

                    tmi.WriteEndDocument();
                }
            }

            // The finished text is reparsed so the declaration and the DataTypes content can be
            // edited as nodes. The reparse relies on the writer having been disposed, and so
            // flushed, when the using block ended.
            XmlDocument xmlDocumentTmi = new XmlDocument();
            xmlDocumentTmi.LoadXml(stringBuilderTmi.ToString());

            // FirstChild is the XML declaration written by WriteStartDocument. Setting its
            // InnerText replaces the utf-16 encoding that a StringBuilder-backed writer records
            // with utf-8; only the declaration text changes.
            xmlDocumentTmi.FirstChild.InnerText = "version=\"1.0\" encoding=\"utf-8\"";
            ((XmlElement)(xmlDocumentTmi.SelectSingleNode("TcModuleInstance"))).FirstChild.InnerXml = xmlElementDataTypeDefinitions.InnerXml;

            // InnerXml of the whole document includes the rewritten declaration followed by the
            // module instance, and that string is what the caller receives.
            return xmlDocumentTmi.InnerXml;
        }

        #endregion
    }
}
