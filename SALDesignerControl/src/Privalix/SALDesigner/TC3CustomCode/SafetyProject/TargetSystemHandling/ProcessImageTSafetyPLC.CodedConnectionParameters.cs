/*
 * Builds the named parameter layouts that a safety PLC process image uses to check user
 * application names, connection settings and safe user parameter bytes, and computes CRC32
 * checksums over some of them. Each nested class fills one private list of CodedParameter entries
 * in a fixed order and ends it with a "CRC" entry. Where a class overrides a channel CRC method,
 * it drops the CRC entry and sorts the rest by Index. It then writes a numeric Id followed by each
 * entry's coded channel value and hashes that byte sequence with Crc32Q seeded with 0. Connection
 * layouts keep the per-IO data type entries in the full list but hide them from the coded list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using System.Text;
using System.Windows.Forms;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC: TargetSystemProcessImage
    {

        internal partial class CodedUserApplicationSHA256ChecksumParameter: CodedInstanceParameter
        {
            /// <summary>
            /// Channel 2 checksum for the SHA256 checksum parameter: every entry except
            /// "InternalParameter7.CRC" is ordered by Index, and its CodedValueCc2 bytes are
            /// appended after the Id 113, then hashed. Because OrderBy is stable, entries with
            /// equal Index keep their list order, so the result depends on insertion order as well.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                //defines the order of data to be checked     
                //crc ignored     
                List<CodedParameter> lCodedInstanceParameterParameterList = CodedInstanceParameterList
                    .Where(cd => cd.Name != "InternalParameter7.CRC").ToList().OrderBy(cd => cd.Index).ToList();

                // The byte order inside each value follows BitConverter, which uses the machine's
                // endianness, so the same values hash the same only on hosts with the same byte
                // order.
                List<byte> lByteList = new List<byte>();
                // The literal 113 is an int, so it contributes 4 bytes ahead of all parameter
                // values, tying the checksum to this parameter kind.
                lByteList.AddRange(BitConverter.GetBytes(113)); //Id

                foreach (CodedParameter lCodedInstanceParameter in lCodedInstanceParameterParameterList)
                {
                    // The number of bytes each entry adds is set by the type of CodedValueCc2,
                    // since BitConverter emits that type's full width.
                    lByteList.AddRange(BitConverter.GetBytes(lCodedInstanceParameter.CodedValueCc2));
                }

                // A fresh Crc32Q seeded with 0u is created per call, so no CRC state carries over
                // between calls.
                return new Crc32Q(0u).ComputeChecksum(lByteList.ToArray());
            }
        }

        /// <summary>
        /// Describes a user application name as one coded entry per ASCII byte plus a trailing CRC
        /// entry, with its own channel 1 and channel 2 checksums prefixed by Id.
        /// </summary>
        internal class CodedUserApplicationNameParameter : CodedInstanceParameter
        {
            /// <summary>
            /// Default Id written first into both channel checksums; derived classes change it by
            /// overriding Id, not by changing this constant.
            /// </summary>
            private const int ID = 19;

            /// <summary>
            /// Id of the parameter to be checked
            /// </summary>
            protected virtual int Id { get { return ID; } }

            /// <summary>
            /// Single backing list returned by both list properties, so changes made through either
            /// property show up in the other and in both checksums.
            /// </summary>
            List<CodedParameter> mCodedUserApplicationNameParameterList = new List<CodedParameter>();

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> InstanceParameterList { get { return mCodedUserApplicationNameParameterList; } }

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> CodedInstanceParameterList { get { return mCodedUserApplicationNameParameterList; } }

            /// <summary>
            /// Builds the layout from the name's ASCII byte count only; the characters themselves
            /// are not stored. A null name makes GetByteCount throw, and an empty name yields a
            /// list with just the CRC entry.
            /// </summary>
            public CodedUserApplicationNameParameter(string userApplicationName)
            {
                //Do not add instance Id
                CodedParameter lCParam;

                // Entries are numbered from 1; for the name "Ab" the loop adds Byte_1 and Byte_2,
                // and the CRC entry follows.
                for (int index=1; index <= (Encoding.ASCII.GetByteCount(userApplicationName)); index++)
                {
                    // Every entry starts with both constructor numbers set to 0; the real coded
                    // values are filled in elsewhere before a checksum means anything.
                    lCParam = new CodedParameter("Byte_" + index.ToString(), 0, 0);
                    mCodedUserApplicationNameParameterList.Add(lCParam);
                }

                //Add instance checksum
                lCParam = new CodedParameter("CRC", 0, 0);
                // The CRC entry is added last and is excluded by name in both checksum methods, so
                // its own value never feeds into the checksum it holds.
                mCodedUserApplicationNameParameterList.Add(lCParam);
            }

            /// <summary>
            /// Channel 1 checksum: drops the "CRC" entry, orders the rest by Index, then hashes the
            /// Id bytes followed by each CodedValueCc1.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                //defines the order of data to be checked     
                //crc ignored     
                List<CodedParameter> lCodedInstanceParameterParameterList = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> lByteList = new List<byte>();
                // Id is read through the virtual property, so an override in a derived class
                // changes the leading 4 bytes of both channel checksums.
                lByteList.AddRange(BitConverter.GetBytes(Id)); //Id
                foreach (CodedParameter lCodedInstanceParameter in lCodedInstanceParameterParameterList)
                {
                    lByteList.AddRange(BitConverter.GetBytes(lCodedInstanceParameter.CodedValueCc1));
                }

                // For an empty name the input is only the 4 Id bytes, so the checksum still
                // differs between different Id values.
                return new Crc32Q(0u).ComputeChecksum(lByteList.ToArray());
            }

            /// <summary>
            /// Same steps as the channel 1 method, except that it reads CodedValueCc2; the two
            /// methods must keep the same filter and order so that both channels cover the same
            /// entries.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                //defines the order of data to be checked     
                //crc ignored     
                List<CodedParameter> lCodedInstanceParameterParameterList = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> lByteList = new List<byte>();
                lByteList.AddRange(BitConverter.GetBytes(Id)); //Id
                foreach (CodedParameter lCodedInstanceParameter in lCodedInstanceParameterParameterList)
                {
                    lByteList.AddRange(BitConverter.GetBytes(lCodedInstanceParameter.CodedValueCc2));
                }

                return new Crc32Q(0u).ComputeChecksum(lByteList.ToArray());
            }
        }

        /// <summary>
        /// Connection layout for a safety alias device: fixed connection and safety parameter
        /// entries, then one data type entry per safe input and output, then CRC.
        /// </summary>
        internal class CodedConnectionParameter : CodedInstanceParameter
        {
            /// <summary>
            /// Full ordered list, including the per-IO data type entries; InstanceParameterList
            /// returns it as is.
            /// </summary>
            List<CodedParameter> mCodedConnectionParameterList = new List<CodedParameter>();

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> InstanceParameterList { get { return mCodedConnectionParameterList; } }

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> CodedInstanceParameterList
            {
                get
                {
                    // Builds a new filtered list on each call, so adding to the result does not
                    // change the stored list. Names such as NumberOfSafeInUserDataElements do not
                    // start with the filtered prefixes and stay in the coded list.
                    return mCodedConnectionParameterList.Where(cd => (!(cd.Name.StartsWith("SafeInUserDataElements") || cd.Name.StartsWith("SafeOutUserDataElements")))).ToList();
                }
            }


            /// <summary>
            /// The order of Add calls fixes each entry's position in the list, so inserting or
            /// moving an entry shifts every entry after it.
            /// </summary>
            public CodedConnectionParameter(ProcessImageTSafetyPLC pImageTSafetyPLC, SafetyAliasDevice safetyAliasDevice)
            {
                // Connection-level entries come first, ending with TimerOffset, before the
                // SafetyParameters group.
                CodedParameter lCodedParameter = new CodedParameter("ConnectionInputsLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ConnectionOutputsLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ConnectionInfoLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapDiag", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapState", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapInputs", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapOutputs", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsPartOfCRCDistribution", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ModuleFaultIsComError", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckConnected", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsErrAckStandard", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckOffset", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckGOID", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyInputsUncodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyOutputsUncodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyInputsCodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyOutputsCodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsTimingReference", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("TimerOffset", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);

                // SafetyParameters.* entries follow in a fixed sequence ending with
                // SizeOfUserParaData.
                lCodedParameter = new CodedParameter("SafetyParameters.ConnType", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.ProtocolVersion", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SilLevel", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.Flags", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfInputMessage", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfOutputMessage", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.ConnId", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SlaveAddress", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.LengthOfConnectionParameter", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.WatchDog", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfUserParaData", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                int i = 0;
                // The two count entries come before the data type entries they count, and they
                // stay in the coded list while those entries are filtered out.
                lCodedParameter = new CodedParameter("NumberOfSafeInUserDataElements", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("NumberOfSafeOutUserDataElements", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);

                // Counter starts at 1, so data type names are 1-based and i ends one past the
                // number of entries added.
                i = 1;
                // An IO is counted as a safe input only if it carries some SafetyAny flag, has a
                // non-blank DataType and points In; IOs failing any test get no entry.
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In )))
                {
                    lCodedParameter = new CodedParameter("SafeInUserDataElements.DataType_" + i.ToString(), 0, 0);

                    mCodedConnectionParameterList.Add(lCodedParameter);
                    i++;
                }
                // With no qualifying input the loop leaves i at 1, and a single DataType_1 entry
                // is still added, so the layout always holds at least one input data type slot.
                if (i == 1)
                {
                    lCodedParameter = new CodedParameter("SafeInUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                }

                // Output entries are numbered again from 1, independent of the input count.
                i = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out )))
                {
                    lCodedParameter = new CodedParameter("SafeOutUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                    i++;
                }
                // Same one-slot minimum for outputs. For a device with two safe inputs and no safe
                // outputs, the list gets In DataType_1, In DataType_2 and Out DataType_1, then
                // CRC.
                if (i == 1)
                {
                    lCodedParameter = new CodedParameter("SafeOutUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                }

                // The CRC entry closes the layout after all data type entries.
                lCodedParameter = new CodedParameter("CRC", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
            }
        }

        /// <summary>
        /// Connection layout variant with the same structure as CodedConnectionParameter; it
        /// differs only in its fixed entries, as noted at CRCPolynom.
        /// </summary>
        internal class CodedConnectionParameterTSC: CodedInstanceParameter
        {
            List<CodedParameter> mCodedConnectionParameterList = new List<CodedParameter>();

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> InstanceParameterList { get { return mCodedConnectionParameterList; } }

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> CodedInstanceParameterList 
            { 
                get 
                {
                    // Like the other connection layout, this returns a fresh list without the
                    // SafeIn/SafeOut data type entries, leaving the count entries in.
                    return mCodedConnectionParameterList.Where(cd => (!(cd.Name.StartsWith("SafeInUserDataElements") || cd.Name.StartsWith("SafeOutUserDataElements")))).ToList();
                }
            }

            /// <summary>
            /// Builds the same sequence as CodedConnectionParameter's constructor, apart from the
            /// fixed entries around IsTimingReference.
            /// </summary>
            public CodedConnectionParameterTSC(ProcessImageTSafetyPLC pImageTSafetyPLC, SafetyAliasDevice safetyAliasDevice)
            {
                CodedParameter lCodedParameter = new CodedParameter("ConnectionInputsLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ConnectionOutputsLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ConnectionInfoLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapDiag", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapState", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapInputs", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("MapOutputs", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsPartOfCRCDistribution", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ModuleFaultIsComError", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckConnected", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsErrAckStandard", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckOffset", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("ErrAckGOID", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyInputsUncodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyOutputsUncodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyInputsCodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyOutputsCodedLength", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("IsTimingReference", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                // Here CRCPolynom follows IsTimingReference and there is no TimerOffset entry, so
                // every later entry sits at the same position as in the other connection layout.
                lCodedParameter = new CodedParameter("CRCPolynom", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.ConnType", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.ProtocolVersion", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SilLevel", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.Flags", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfInputMessage", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfOutputMessage", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.ConnId", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SlaveAddress", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.LengthOfConnectionParameter", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.WatchDog", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("SafetyParameters.SizeOfUserParaData", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                int i = 0;
                lCodedParameter = new CodedParameter("NumberOfSafeInUserDataElements", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
                lCodedParameter = new CodedParameter("NumberOfSafeOutUserDataElements", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);

                i = 1;
                // Safe inputs are selected with the same three tests as in the other connection
                // layout, so both layouts get the same data type entries for the same device.
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In)))
                {
                    lCodedParameter = new CodedParameter("SafeInUserDataElements.DataType_" + i.ToString(), 0, 0);

                    mCodedConnectionParameterList.Add(lCodedParameter);
                    i++;
                }
                // At least one input data type entry is kept even when the device has no
                // qualifying inputs.
                if (i == 1)
                {
                    lCodedParameter = new CodedParameter("SafeInUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                }

                i = 1;
                foreach (IAliasDeviceIO io in safetyAliasDevice.IOs.Where(io => ((io.SafetyType & IoSafetyType.SafetyAny) != 0 && !String.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out)))
                {
                    lCodedParameter = new CodedParameter("SafeOutUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                    i++;
                }
                // At least one output data type entry is kept even when the device has no
                // qualifying outputs.
                if (i == 1)
                {
                    lCodedParameter = new CodedParameter("SafeOutUserDataElements.DataType_" + i.ToString(), 0, 0);
                    mCodedConnectionParameterList.Add(lCodedParameter);
                }

                // As in the other layouts, CRC is the final entry.
                lCodedParameter = new CodedParameter("CRC", 0, 0);
                mCodedConnectionParameterList.Add(lCodedParameter);
            }
        }

        internal partial class CodedConnectionSafeUserParaParameter : CodedInstanceParameter
        {
            /// <summary>
            /// Default Id written at the start of the channel 1 checksum for safe user parameter
            /// data.
            /// </summary>
            private const int ID = 116;

            /// <summary>
            /// Id of the parameter to be checked
            /// </summary>
            protected virtual int Id { get { return ID; } }

            /// <summary>
            /// One list backs both list properties, with no filtering, so all entries except CRC
            /// take part in the checksum.
            /// </summary>
            List<CodedParameter> mCodedConnectionSafeUserParaParameterList = new List<CodedParameter>();

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> InstanceParameterList { get { return mCodedConnectionSafeUserParaParameterList; } }

            /// <summary>
            /// Definition of the parameter list to be checked
            /// </summary>
            public override List<CodedParameter> CodedInstanceParameterList { get { return mCodedConnectionSafeUserParaParameterList; } }

            /// <summary>
            /// Adds one entry per byte returned by SafeUserParamData for this device; only the
            /// number of bytes matters here, and their values are not stored in the entries.
            /// </summary>
            public CodedConnectionSafeUserParaParameter(ProcessImageTSafetyPLC pImageTSafetyPLC, SafetyAliasDevice safetyAliasDevice)
            {
                //Do not add instance Id
                CodedParameter lCParam;
                int index = 0;

                // SafeUserParamData is called once, and the loop walks its result in order, so
                // entry positions match byte positions.
                foreach (byte value in pImageTSafetyPLC.SafeUserParamData(safetyAliasDevice))
                {
                    // Unlike the 1-based Byte_n names, these names use a 0-based bracket index;
                    // three bytes give SafeUserPara[0] to SafeUserPara[2].
                    lCParam = new CodedParameter("SafeUserPara.SafeUserPara[" + index.ToString() + "]", 0, 0);
                    mCodedConnectionSafeUserParaParameterList.Add(lCParam);

                    index++;
                }

                //Add instance checksum
                lCParam = new CodedParameter("CRC", 0, 0);
                // With no user parameter bytes, the list holds only this CRC entry.
                mCodedConnectionSafeUserParaParameterList.Add(lCParam);
            }

            /// <summary>
            /// Channel 1 checksum over the user parameter entries: CRC is excluded, the rest are
            /// ordered by Index, and each CodedValueCc1 is appended after the Id.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                //defines the order of data to be checked     
                //crc ignored     
                List<CodedParameter> lCodedInstanceParameterParameterList = CodedInstanceParameterList
                    .Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> lByteList = new List<byte>();
                // The Id comes from the virtual property, so a derived class overriding Id changes
                // the checksum even for identical parameter values.
                lByteList.AddRange(BitConverter.GetBytes(Id)); //Id
                foreach (CodedParameter lCodedInstanceParameter in lCodedInstanceParameterParameterList)
                {
                    lByteList.AddRange(BitConverter.GetBytes(lCodedInstanceParameter.CodedValueCc1));
                }

                // With no parameter bytes, the checksum covers only the 4 Id bytes.
                return new Crc32Q(0u).ComputeChecksum(lByteList.ToArray());
            }
        }
    }


}
