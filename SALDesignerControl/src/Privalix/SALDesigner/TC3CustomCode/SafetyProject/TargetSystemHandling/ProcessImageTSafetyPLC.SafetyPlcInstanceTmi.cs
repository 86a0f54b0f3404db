/*
 * Generates the controller's module-instance description in one forward-only XmlWriter pass into a
 * StringBuilder, then parses that text into mTmiString. Inside the Module element the sections
 * come in a fixed order: header and license, a task-bound context, declared interfaces, parameter
 * definitions, data areas, interface pointers, parameter values and interface pointer values. Two
 * coded-parameter helpers run through both the definition and the value sections. Definitions
 * register each name with an index and byte length, and the coded definition blocks are written
 * only after every registration. Values then fill the same names, and the CRC and coded value
 * blocks come only after every value is set. Settings come from mTscSafetyPLC, the caption and
 * group configurations from mSafetyProjectNode and type GUIDs from mTcTypeDictionary, while
 * mDebuggingMode controls the timer symbols.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.IO;
using System.CodeDom.Compiler;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation.IoDataInterface;
using Microsoft.Win32;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation;
using System.Linq.Expressions;
using System.Xml;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.ApplicationLanguageHandling.GroupConfig;
using System.Windows;
using System.Xml.Schema;
using System.Windows.Threading;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC:TargetSystemProcessImage
    {
        /// <summary>
        /// Builds the module-instance description for the safety controller as XML and loads it
        /// into mTmiString. The parameter definitions and the parameter values are written in two
        /// separate passes. Both passes feed the same coded-parameter helpers, so names, PTCIDs and
        /// byte lengths registered in the first pass must match the values set in the second.
        /// </summary>
        protected   void CreateTmiString_SafetyPlcInstance(EventArgs e)
        {
#region Initialize xml variables
            // xmldoc only hosts dataTypesNode. CreateElement gives the node an owner document, and
            // AppendChild makes it the root of this scratch document. At the end only the node's
            // inner XML is read and copied into mTmiString, so xmldoc itself never becomes part of
            // the output.
            XmlDocument xmldoc = new XmlDocument();
            XmlElement dataTypesNode = xmldoc.CreateElement("DataTypes");
            xmldoc.AppendChild(dataTypesNode);

            SortedSet<string> dataTypesNames = new SortedSet<string>();
            // The raw XML text collects here. An XmlWriter created over a StringBuilder writes
            // UTF-16 text and declares utf-16 in its XML declaration. That is why the declaration
            // of the parsed document is rewritten once parsing is done.
            StringBuilder stringBuilder = new StringBuilder();
            // Default settings are used: no indentation, and document-level conformance. With
            // these settings the writer throws if an element is closed out of order, if an
            // attribute comes after content, or if a second root element is started.
            XmlWriterSettings xmlWriterSettings = new XmlWriterSettings();
#endregion Initialize xml variables

#region Coded parameter helper initialization
            //Create the parameter helper for managing coded parameters
            CodedSafetyPLCParameter parameterHelper = new CodedSafetyPLCParameter(mTscSafetyPLC,mSafetyProjectNode.Caption);
            // This second helper only receives the project name bytes, keyed "Byte_n". Its coded
            // output is written as "InternalParameters2", separate from the main coded parameter
            // set.
            CodedUserApplicationNameParameter appNameParameterHelper = new CodedUserApplicationNameParameter(mSafetyProjectNode.Caption);
#endregion Coded parameter helper initialization

#region Generate Tmi File
            // Everything goes into stringBuilder. It is parsed only after this using block ends,
            // because disposing the writer is what flushes the last output into the builder.
            using (XmlWriter tmiCreator = XmlWriter.Create(stringBuilder,xmlWriterSettings))
            {
                // WriteStartDocument emits the XML declaration. After parsing it becomes
                // mTmiString.FirstChild, and the rewrite after the using block relies on the
                // declaration being the first node written.
                tmiCreator.WriteStartDocument();
                // TcModuleInstance is the single root element. It is closed by the last
                // WriteEndElement before WriteEndDocument, and the final lookup after parsing
                // finds it by this exact name.
                tmiCreator.WriteStartElement("TcModuleInstance");
                // This DataTypes element is left empty and must stay the first child of
                // TcModuleInstance. After parsing, the method finds it as the root's FirstChild
                // and replaces its inner XML with that of dataTypesNode. Writing any other element
                // ahead of it would make that replacement hit the wrong element.
                tmiCreator.WriteStartElement("DataTypes");
                tmiCreator.WriteEndElement();
                // The Module element stays open until nearly the end. Contexts, interfaces,
                // parameters, data areas, interface pointers and all value sections are nested
                // inside it, and it is closed by the second-to-last WriteEndElement.
                tmiCreator.WriteStartElement("Module");
                // The module GUID here must stay equal to the CLSID text written below.
                tmiCreator.WriteAttributeString("GUID", "BD95374E-1B83-40A4-93EC-0CE37C529623");
                tmiCreator.WriteElementString("Name", "CSafetyPlcLogic");
                tmiCreator.WriteStartElement("CLSID");
                // The ClassFactory attribute has to be written before WriteString. Once text
                // content has been written to an element, the writer rejects any further attribute
                // on it, so swapping these two calls would throw.
                tmiCreator.WriteAttributeString("ClassFactory", "TcSafePlc");
                tmiCreator.WriteString("BD95374E-1B83-40A4-93EC-0CE37C529623");
                tmiCreator.WriteEndElement();
                // A single license entry is written. Its LicenseId is GUID_SPLC_LICENSE formatted
                // by Guid.ToString(), which gives the default format: lower-case hex digits with
                // hyphens and no braces.
                tmiCreator.WriteStartElement("Licenses");
                tmiCreator.WriteStartElement("License");
                tmiCreator.WriteElementString("LicenseId", GUID_SPLC_LICENSE.ToString());
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();
                // The module's initialisation sequence is written verbatim as "SO".
                tmiCreator.WriteElementString("InitSequence", "SO");

#region Context
                // Only context 1 is declared here, with a manual task binding. Every data area
                // below refers to it through its ContextId element.
                tmiCreator.WriteStartElement("Contexts");
                tmiCreator.WriteStartElement("Context");
                tmiCreator.WriteElementString("Id", "1");
                tmiCreator.WriteStartElement("ManualConfig");
                // Context 1 is bound to the controller's task. The same TaskId is written again
                // for both interface pointer values further down, so all three must change
                // together.
                tmiCreator.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                // These three calls close ManualConfig, Context and Contexts, in that order.
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();
#endregion Context

#region Interfaces
                // Each interface is declared as a type name plus its GUID. The two caller
                // interfaces declared here reuse the same GUIDs as the interface pointers further
                // down.
                tmiCreator.WriteStartElement("Interfaces");
                // Each Interface block opens Interface and Type and closes both again, so the
                // nesting is balanced before the next block starts. The interfaces appear in the
                // order the blocks are written.
                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "00000012-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITComObject");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "03000010-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcCyclic");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "03000012-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcADI");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "03000018-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcWatchSource");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "03000011-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcIoCyclic");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "0300001E-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcCyclicCaller");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Interface");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "0300001F-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcIoCyclicCaller");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();


                // This closes the Interfaces element that holds all seven interface declarations
                // above.
                tmiCreator.WriteEndElement();
#endregion Interfaces

#region Parameters
                // currentPtcid holds the index of each coded parameter. It is handed to the helper
                // together with the parameter's byte length.
                int currentPtcid = 0;
                // name is reused by every parameter and value block below. Each block assigns it
                // before use, so the helper always gets the current parameter's name as long as
                // every block keeps its own assignment.
                string name = string.Empty;
                // value is first assigned in the value pass. As a long it holds both the int
                // settings and the Int64 Id without narrowing before it reaches the helper.
                long value;
                // Parameters holds, in order, the TraceLevelMax definition, the plain definitions
                // registered with the main helper, and the blocks produced by the two
                // WriteCodedParameters calls.
                tmiCreator.WriteStartElement("Parameters");

                // TraceLevelMax is the first parameter. In the value pass it is paired by name
                // with the EnumText value tlVerbose instead of a numeric Value.
                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                tmiCreator.WriteElementString("Name", "TraceLevelMax");
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", "8007AE3B-86BB-40F2-B385-EF87FCC239A4");
                tmiCreator.WriteString("TcTraceLevel");
                tmiCreator.WriteEndElement();
                // This parameter is written with a hexadecimal PTCID string. It is not registered
                // with the coded-parameter helper, so it takes no part in the CRC.
                tmiCreator.WriteElementString("PTCID", "#x03002103");
                tmiCreator.WriteEndElement();

#region Parameters Coded
 
                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // The display name comes from the property's attribute. It is used as the
                // parameter name here and must come out identical when looked up again for the
                // value in the second pass, otherwise the helper cannot pair the index with the
                // value.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                // guid is reset before every lookup because GetTypeGuid receives it by ref.
                // Without the reset, a lookup that assigns nothing would leave the previous
                // parameter's GUID in this BaseType.
                Guid guid = Guid.Empty;
                // The type name comes from the same attribute as the display name. The BaseType
                // text is this name, and its GUID attribute is whatever the dictionary returns for
                // it.
                string typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                // The indices used in this pass are fixed per parameter: 17 software version, 18
                // Id, 20 version number, 21 FsoeAddress, 22 and 23 the two map flags, 24 and 25
                // the timer flags, 32 to 34 the sizes and slave count, 9 the name length, 16 every
                // name byte and 35 the CRC. Indices 19 and 26 to 31 are not assigned here.
                currentPtcid = 17;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                // The last argument is the byte length the helper uses for this index. It is 2
                // here, 4 for Id and FsoeAddress, and 1 for the boolean map flags.
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 2);
                // The Parameter element closes only after the helper call, so each definition in
                // the XML has exactly one registration in the helper.
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // The Id property is Int64, which is why the Int64 type argument is needed to
                // select it. It is still registered below with a byte length of 4.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t => t.Id).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t => t.Id).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 18;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();
                
                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // VersionNumber is read as an int and registered with length 2, the same length as
                // the software version.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 20;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 2);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // FsoeAddress is read as an int and registered with length 4, the same length as
                // the Id.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 21;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // MapId also decides, in the data-area section, whether an Object Id symbol is
                // produced. This definition only records the flag as a coded parameter.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 22;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 1);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // MapProjectCrc likewise decides whether the project CRC symbol is emitted in data
                // area 3. Here it is registered with index 23 and length 1.
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).DisplayName;
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).TcBaseTypeName;
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 23;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 1);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // Map Timer Value and Map Execution Time have fixed names rather than attribute
                // names. Their values below are always TRUE.
                name = "Map Timer Value";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                // The type name is given literally as BOOL, unlike the attribute-driven parameters
                // above. It is still resolved to a GUID through mTcTypeDictionary, like every
                // other type.
                typeName = "BOOL";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 24;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 1);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // This literal must match the name used in the value pass exactly, character for
                // character. The helper pairs a definition with its value only by name.
                name = "Map Execution Time";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "BOOL";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 25;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 1);
                tmiCreator.WriteEndElement();


                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // The two exchange-size parameters and the slave count are UDINT with length 4.
                // Their values are totals computed in the value pass from the saved group
                // configurations and from the controller state.
                name = "TSG Exchange Data Size Uncoded";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "UDINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 32;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                name = "TSG Exchange Data Size Coded";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "UDINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 33;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                name = "Number of Project CRC Slaves";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "UDINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 34;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // The name length is declared as UINT and registered with length 2. Its value is
                // the caption's char count, and the name-byte SubItems below use the same count.
                name = "Number of Safety Project Name Bytes";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                // PTCID 9 is lower than the preceding ones. Indices are fixed per parameter, not
                // assigned in sequence.
                currentPtcid = 9;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 2);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                // All name bytes share PTCID 16. Each byte is registered separately with length 1
                // under the name "SafetyProjectName.Byte_n".
                currentPtcid = 16;
                // Setting currentPtcid between WriteStartElement and the attributes writes nothing
                // to the XML, so these attributes still come before any content, as the writer
                // requires.
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // Unlike the other coded parameters, this one has no BaseType of its own. Its type
                // is given per SubItem instead.
                tmiCreator.WriteElementString("Name", "SafetyProjectName");


                // There is one SubItem per caption character, numbered from 1. The count must
                // equal the "Number of Safety Project Name Bytes" value and the number of byte
                // values written in the second pass. An empty caption produces no SubItems but
                // still writes the parameter with its PTCID.
                for (int byteIndex = 1; byteIndex <= mSafetyProjectNode.Caption.ToCharArray().Count(); byteIndex++)
                {
                    // Each SubItem is typed SINT and named Byte_1, Byte_2 and so on. For the
                    // caption "Abc" the loop writes Byte_1 to Byte_3 and registers three names
                    // with the helper.
                    tmiCreator.WriteStartElement("SubItem");
                    tmiCreator.WriteElementString("Name", "Byte_" + byteIndex.ToString());
                    guid = Guid.Empty;
                    typeName = "SINT";
                    mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                    tmiCreator.WriteStartElement("Type");
                    tmiCreator.WriteAttributeString("GUID", guid.ToString());
                    tmiCreator.WriteString(typeName);
                    tmiCreator.WriteEndElement();
                    tmiCreator.WriteEndElement();
                    // The registered name joins the parameter name and the SubItem name with a
                    // dot. On the second iteration it is "SafetyProjectName.Byte_2", and the value
                    // pass builds the identical string.
                    name = "SafetyProjectName" + "." + "Byte_" + byteIndex.ToString();
                    // Every byte is registered under the same index 16 with length 1. The bytes
                    // are told apart only by their names.
                    parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 1);
                }
                // PTCID is written after the loop, so within this Parameter it comes after all
                // SubItems as the last child element.
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Parameter");
                tmiCreator.WriteAttributeString("HideParameter", "true");
                tmiCreator.WriteAttributeString("ReadOnly", "true");
                // The CRC parameter is registered with index 35 and length 4. Its value is
                // computed from the other uncoded values at the end of the value pass.
                name = "CRC";
                tmiCreator.WriteElementString("Name", name);
                guid = Guid.Empty;
                typeName = "UDINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                currentPtcid = 35;
                tmiCreator.WriteElementString("PTCID", currentPtcid.ToString());
                // This is the last registration in the definition pass. It follows every other
                // name, including all the name bytes.
                parameterHelper.SetIndexAndDataTypeByteLength(name, currentPtcid, 4);
                tmiCreator.WriteEndElement();

#endregion Parameters Coded

#region Parameters Uncoded Second Instance

                // The coded counterparts are written after all plain parameters, using the indices
                // registered above.
                WriteCodedParameters(tmiCreator, parameterHelper);
                // The project name bytes get their own coded block named "InternalParameters2".
                // The 114 is passed through to that writer as given.
                WriteCodedParameters(tmiCreator, appNameParameterHelper, "InternalParameters2", 114);
#endregion Parameters Uncoded Second Instance

                // This closes Parameters, after the coded definition blocks that the two helpers
                // produced.
                tmiCreator.WriteEndElement();
#endregion Parameters

#region DataAreas
                // The data areas follow in the order 2, 3, 4. Area 3 may be left out, so the
                // AreaNo values in the output are not always consecutive.
                tmiCreator.WriteStartElement("DataAreas");

#region Outputs At Start
                // Area 2 is always present and always creates its three diagnostic symbols.
                tmiCreator.WriteStartElement("DataArea");
                // AreaNo carries its AreaType as an attribute and the area number as text. The
                // attribute has to be written first, as with CLSID above.
                tmiCreator.WriteStartElement("AreaNo");
                tmiCreator.WriteAttributeString("AreaType", "OutputSrc");
                tmiCreator.WriteString("2");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteElementString("Name", "Diag Data");
                // ContextId 1 ties the area to the only declared context, the one bound to the
                // controller's task.
                tmiCreator.WriteElementString("ContextId", "1");
                // Area 2 holds three UINT symbols in this order: Safety Project State, Diag Info
                // and Internal Diag. Only the first gets a descriptive comment.
                tmiCreator.WriteStartElement("Symbol");
                tmiCreator.WriteAttributeString("CreateSymbol", "true");
                tmiCreator.WriteElementString("Name", "Safety Project State");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                // The comment text lists the state codes 601 to 608, tab-separated, one per line.
                tmiCreator.WriteStartElement("Comment");
                // The text starts with the header row "Value\tState", and each following row ends
                // with a newline, including the last. The writer escapes the whole string as
                // element text.
                string comment = "";
                comment += "Value\tState\n";
                comment += "601\tINIT\n";
                comment += "602\tRUN\n";
                comment += "603\tERROR\n";
                comment += "604\tCHECKING DOWNLOAD COMPLETION\n";
                comment += "605\tCHECKING UNLOCKING DATA\n";
                comment += "606\tWAITING FOR ACTIVATION\n";
                comment += "607\tWRITING UNLOCKING DATA\n";
                comment += "608\tWAITING FOR PROJECT CRC ACK\n";
                tmiCreator.WriteString(comment);
                tmiCreator.WriteEndElement();
                // This closes the Safety Project State symbol. Its Comment element was closed just
                // before.
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Symbol");
                tmiCreator.WriteAttributeString("CreateSymbol", "true");
                tmiCreator.WriteElementString("Name", "Diag Info");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Symbol");
                tmiCreator.WriteAttributeString("CreateSymbol", "true");
                tmiCreator.WriteElementString("Name", "Internal Diag");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                // This closes data area 2 after its three symbols.
                tmiCreator.WriteEndElement();
#endregion Outputs At Start

#region Outputs After Start

                // Area 3 is emitted only if at least one of the two map flags is set. Each symbol
                // inside it depends on its own flag, so with both flags false the area is omitted
                // entirely.
                if (mTscSafetyPLC.MapProjectCrc || mTscSafetyPLC.MapId)
                {
                    tmiCreator.WriteStartElement("DataArea");
                    tmiCreator.WriteStartElement("AreaNo");
                    tmiCreator.WriteAttributeString("AreaType", "OutputSrc");
                    tmiCreator.WriteString("3");
                    tmiCreator.WriteEndElement();
                    tmiCreator.WriteElementString("Name", "Info Data");
                    tmiCreator.WriteElementString("ContextId", "1");

                    if (mTscSafetyPLC.MapProjectCrc)
                    {
                        tmiCreator.WriteStartElement("Symbol");
                        // The project CRC symbol takes its name from the ProjectCrc attribute's
                        // display name, while the Object Id symbol below uses a literal name.
                        tmiCreator.WriteElementString("Name", mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t=>t.ProjectCrc).DisplayName);
                        guid = Guid.Empty;
                        typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t => t.ProjectCrc).TcBaseTypeName;
                        typeName = "UDINT";
                        // The lookup uses UDINT, so this symbol is declared as UDINT whatever
                        // TcBaseTypeName returned.
                        mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                        tmiCreator.WriteStartElement("BaseType");
                        tmiCreator.WriteAttributeString("GUID", guid.ToString());
                        tmiCreator.WriteString(typeName);
                        tmiCreator.WriteEndElement();
                        tmiCreator.WriteEndElement();
                    }

                    if (mTscSafetyPLC.MapId)
                    {
                        tmiCreator.WriteStartElement("Symbol");
                        // Object Id is declared as UDINT as well, independent of the Id
                        // attribute's type name.
                        tmiCreator.WriteElementString("Name", "Object Id");
                        guid = Guid.Empty;
                        typeName = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t => t.Id).TcBaseTypeName;
                        typeName = "UDINT";
                        mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                        tmiCreator.WriteStartElement("BaseType");
                        tmiCreator.WriteAttributeString("GUID", guid.ToString());
                        tmiCreator.WriteString(typeName);
                        tmiCreator.WriteEndElement();
                        tmiCreator.WriteEndElement();
                    }

                    // This closes area 3. It sits inside the outer condition, so it only runs when
                    // that area was opened.
                    tmiCreator.WriteEndElement();
                }


                // Area 4 is written in every case. Only the CreateSymbol attributes of its symbols
                // depend on mDebuggingMode.
                tmiCreator.WriteStartElement("DataArea");
                tmiCreator.WriteStartElement("AreaNo");
                tmiCreator.WriteAttributeString("AreaType", "OutputSrc");

                tmiCreator.WriteString("4");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteElementString("Name", "Safety Timer Diag Data");
                tmiCreator.WriteElementString("ContextId", "1");
                tmiCreator.WriteStartElement("Symbol");
                // In debugging mode the timer symbols are declared without symbol creation. The
                // bool is lower-cased so the attribute reads "true" or "false" instead of "True"
                // or "False".
                tmiCreator.WriteAttributeString("CreateSymbol", (!mDebuggingMode).ToString().ToLower());
                // For example, with mDebuggingMode false, !mDebuggingMode is true, ToString gives
                // "True" and ToLower gives "true".
                tmiCreator.WriteElementString("Name", "Current Value");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Symbol");
                // This uses the same expression as the previous symbol, so all three timer symbols
                // are either created together or not at all.
                tmiCreator.WriteAttributeString("CreateSymbol", (!mDebuggingMode).ToString().ToLower());
                tmiCreator.WriteElementString("Name", "Execution Time (us)");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Symbol");
                tmiCreator.WriteAttributeString("CreateSymbol", (!mDebuggingMode).ToString().ToLower());
                tmiCreator.WriteElementString("Name", "Execution Time (ms)");
                guid = Guid.Empty;
                typeName = "UINT";
                mTcTypeDictionary.GetTypeGuid(typeName, ref guid);
                tmiCreator.WriteStartElement("BaseType");
                tmiCreator.WriteAttributeString("GUID", guid.ToString());
                tmiCreator.WriteString(typeName);
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();

                // This closes data area 4.
                tmiCreator.WriteEndElement();
#endregion Outputs After Start

                // This closes DataAreas, whether it holds two areas or three.
                tmiCreator.WriteEndElement();
#endregion DataAreas

#region InterfacePointers
                // Each pointer's PTCID is a hexadecimal string, and its Type repeats a GUID and
                // name declared under Interfaces. The Name values CyclicCaller and IoCyclicCaller
                // are what the InterfacePointerValues section refers to.
                tmiCreator.WriteStartElement("InterfacePointers");
                tmiCreator.WriteStartElement("InterfacePointer");
                tmiCreator.WriteElementString("PTCID", "#x00000001");
                tmiCreator.WriteElementString("Name", "CyclicCaller");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "0300001E-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcCyclicCaller");
                tmiCreator.WriteEndElement();
                // The interface pointers use context 2, while all data areas use context 1.
                tmiCreator.WriteElementString("ContextId", "2");
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("InterfacePointer");
                // The second pointer differs from the first only in PTCID, name and type. It also
                // uses context 2.
                tmiCreator.WriteElementString("PTCID", "#x00000002");
                tmiCreator.WriteElementString("Name", "IoCyclicCaller");
                tmiCreator.WriteStartElement("Type");
                tmiCreator.WriteAttributeString("GUID", "0300001F-0000-0000-E000-000000000064");
                tmiCreator.WriteString("ITcIoCyclicCaller");
                tmiCreator.WriteEndElement();
                tmiCreator.WriteElementString("ContextId", "2");
                tmiCreator.WriteEndElement();
                // This closes InterfacePointers.
                tmiCreator.WriteEndElement();
#endregion InterfacePointers

#region ParameterValues
                // The value pass reuses currentPtcid. The indices themselves were already
                // registered in the definition pass.
                currentPtcid = 0;
                // Each Value is matched to its definition by Name. The enum-typed and boolean
                // entries use EnumText where numbers use Value.
                tmiCreator.WriteStartElement("ParameterValues");

                tmiCreator.WriteStartElement("Value");
                tmiCreator.WriteElementString("Name", "TraceLevelMax");
                tmiCreator.WriteElementString("EnumText", "tlVerbose");
                tmiCreator.WriteEndElement();

#region Parameters Coded
                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, string>(t => t.SoftwareVersion).DisplayName;
                // The software version value is always written as 1.
                value = 1;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                // SetUncodedValue receives the name registered in the definition pass. The display
                // name is read again from the attribute rather than kept from the first pass, so
                // both lookups must return the same string.
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, Int64>(t => t.Id).DisplayName;
                // An Id of -1 is written as 0, so the coded value never carries a negative Id.
                if (mTscSafetyPLC.Id != -1) value = mTscSafetyPLC.Id; else value = 0;
                tmiCreator.WriteElementString("Name", name);
                // The XML Value and the helper receive the same number. An Id of 42 is written as
                // 42, and an Id of -1 is written as 0 in both places.
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.VersionNumber).DisplayName;
                // VersionNumber, like FsoeAddress below, is an int widened to long without change.
                value = mTscSafetyPLC.VersionNumber;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, int>(t => t.FsoeAddress).DisplayName;
                value = mTscSafetyPLC.FsoeAddress;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapId).DisplayName;
                // The booleans are stored in the helper as 0 or 1. In the XML they appear as
                // EnumText "TRUE" or "FALSE", not as a number.
                value = Convert.ToInt64(mTscSafetyPLC.MapId);
                tmiCreator.WriteElementString("Name", name);
                // bool.ToString gives "True" or "False", and ToUpper turns these into "TRUE" or
                // "FALSE". That is the spelling the two literal timer flags below also use.
                tmiCreator.WriteElementString("EnumText", mTscSafetyPLC.MapId.ToString().ToUpper());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = mTscSafetyPLC.PropertyAttribute<TargetSystemConfigTSafetyPLC, bool>(t => t.MapProjectCrc).DisplayName;
                value = Convert.ToInt64(mTscSafetyPLC.MapProjectCrc);
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("EnumText", mTscSafetyPLC.MapProjectCrc.ToString().ToUpper());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = "Map Timer Value";
                // Convert.ToInt64(true) is 1, so both timer flags give the helper 1 regardless of
                // the configuration.
                value = Convert.ToInt64(true);
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("EnumText", "TRUE");
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = "Map Execution Time";
                value = Convert.ToInt64(true);
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("EnumText", "TRUE");
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                // Both sizes are summed over all saved group configurations, inputs and outputs
                // alike.
                Int64 safetyExchangeDataUncoded = 0;
                Int64 safetyExchangeDataCoded = 0;
                // Only GroupConfigsSaved is read. With no saved group configurations both totals
                // stay 0 and are still written.
                foreach (GroupConfig groupConfig in mSafetyProjectNode.GroupConfigHandler.GroupConfigsSaved)
                {
                    foreach (IoExchangeData input in groupConfig.InternalGroupInputs)
                    {
                        // Integer division rounds down: a 12-bit entry counts 1 byte, and a 1-bit
                        // entry counts 0. For example, inputs of 8 and 16 bits plus one 1-bit
                        // output give 1 + 2 + 0 = 3 uncoded bytes.
                        safetyExchangeDataUncoded += (input.BitSize/8);
                        // Each entry adds a flat 16 bytes regardless of its size, so the three
                        // entries above give 48 coded bytes.
                        safetyExchangeDataCoded += 16;
                    }
                    // Outputs are counted by the same rules as inputs: whole bytes of BitSize for
                    // the uncoded total, and a flat 16 for the coded one.
                    foreach (IoExchangeData output in groupConfig.InternalGroupOutputs)
                    {
                        safetyExchangeDataUncoded += (output.BitSize/8);
                        safetyExchangeDataCoded += 16;
                    }
                }
                tmiCreator.WriteStartElement("Value");
                name = "TSG Exchange Data Size Uncoded";
                // The totals are written as plain numbers and given to the helper under the names
                // registered with indices 32 and 33.
                value = safetyExchangeDataUncoded;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = "TSG Exchange Data Size Coded";
                value = safetyExchangeDataCoded;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = "Number of Project CRC Slaves";
                // The slave count is 0 unless the controller is activated.
                if (mTscSafetyPLC.Activated)
                    value = mTscSafetyPLC.Needed;
                else
                    value = 0;
                // Whichever branch ran, the same number goes into the XML and into the helper.
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                tmiCreator.WriteStartElement("Value");
                name = "Number of Safety Project Name Bytes";
                // This counts UTF-16 chars, the same measure as the SubItem loop, so both stay
                // equal.
                value = mSafetyProjectNode.Caption.ToCharArray().Length;
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                parameterHelper.SetUncodedValue(name, value);
                tmiCreator.WriteEndElement();

                // index starts at 1 to match the SubItem numbering from Byte_1. It is advanced at
                // the end of each iteration.
                int index = 1;
                // The caption is walked in the same order as in the definition pass, so the n-th
                // character fills Byte_n.
                foreach (char charAsciiNumber in mSafetyProjectNode.Caption.ToCharArray())
                {
                    // The cast keeps only the low 8 bits of each char. 'A' gives 65 and 'é' gives
                    // 233, but a char above 255 loses its high byte.
                    Byte byteValue = (Byte)charAsciiNumber;
                    tmiCreator.WriteStartElement("Value");
                    name = "SafetyProjectName" + "." + "Byte_" + index.ToString();
                    tmiCreator.WriteElementString("Name", name);
                    // For the caption "Ab" the values written are 65 for Byte_1 and 98 for Byte_2.
                    value = byteValue;
                    tmiCreator.WriteElementString("Value", value.ToString());
                    parameterHelper.SetUncodedValue(name, value);
                    // The same byte is stored in the second helper under the short name "Byte_n",
                    // matching its own naming.
                    appNameParameterHelper.SetUncodedValue("Byte_" + index.ToString(), value);
                    tmiCreator.WriteEndElement();
                    index++;
                }

                tmiCreator.WriteStartElement("Value");
                name = "CRC";
                // The CRC must be computed after every SetUncodedValue call above. Any value set
                // later would not be covered. The CRC itself is only written out, not set as an
                // uncoded value.
                value = parameterHelper.CalculateUncodedParametersCrc();
                tmiCreator.WriteElementString("Name", name);
                tmiCreator.WriteElementString("Value", value.ToString());
                // The CRC value closes the list of plain values. Only the coded value blocks
                // follow.
                tmiCreator.WriteEndElement();

                // The coded values are written last, once the helpers hold all uncoded values and
                // the CRC has been taken.
                WriteCodedParameterValues(tmiCreator,parameterHelper,"InternalParameters1");
                WriteCodedParameterValues(tmiCreator, appNameParameterHelper,"InternalParameters2");

#endregion Parameters Coded

                // This closes ParameterValues.
                tmiCreator.WriteEndElement();
#endregion ParameterValues

#region InterfacePointerValues
                // Both caller pointers are bound to the controller's task.
                tmiCreator.WriteStartElement("InterfacePointerValues");
                // Each Value names an interface pointer declared above and supplies its OTCID.
                // Both are the same TaskId used for context 1.
                tmiCreator.WriteStartElement("Value");
                tmiCreator.WriteElementString("Name", "CyclicCaller");
                tmiCreator.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                tmiCreator.WriteEndElement();
                tmiCreator.WriteStartElement("Value");
                tmiCreator.WriteElementString("Name", "IoCyclicCaller");
                tmiCreator.WriteElementString("OTCID", mTscSafetyPLC.TaskId.ToString());
                tmiCreator.WriteEndElement();
                tmiCreator.WriteEndElement();
#endregion InterfacePointerValues

                // This closes the Module element.
                tmiCreator.WriteEndElement();
                // This closes the root TcModuleInstance.
                tmiCreator.WriteEndElement();
                // WriteEndDocument closes any elements still open. Every element is already closed
                // here, so it only ends the document before the using block flushes the writer.
                tmiCreator.WriteEndDocument();

            }
            // The builder's text replaces the contents of mTmiString.
            mTmiString.LoadXml(stringBuilder.ToString());
            // This overwrites the XML declaration text, so the document states utf-8 encoding
            // whatever the writer emitted.
            mTmiString.FirstChild.InnerText = @"version=""1.0"" encoding=""utf-8""";
            ((XmlElement)mTmiString.SelectSingleNode("TcModuleInstance")).FirstChild.InnerXml = dataTypesNode.InnerXml;
#endregion Generate Tmi File

            
        }

    }
}
