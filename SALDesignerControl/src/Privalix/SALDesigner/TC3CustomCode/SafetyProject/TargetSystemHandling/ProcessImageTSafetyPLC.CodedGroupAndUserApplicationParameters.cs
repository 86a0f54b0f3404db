/*
 * Builds ordered lists of named parameter entries for three coded parameter blocks: a group block
 * sized by a folder's standard alias devices, a user application block sized by the length of the
 * application name, and a fixed block of 32 byte entries. Each constructor adds entries in a fixed
 * sequence and always ends with a CRC entry. The two user application classes compute CRC32
 * checksums in two forms. The uncoded form hashes each entry's Index followed by its truncated
 * uncoded value, then the CRC entry's Index. The coded form hashes the integer 113 followed by
 * each entry's channel value. Every entry is sorted by Index before hashing, so Index,
 * UncodedValue, DataTypeByteLength and the coded channel values must already hold their final
 * values when a CRC method is called.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using EnvDTE;
using TCatSysManagerLib;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC
    {
        internal partial class CodedGroupParameter : CodedInstanceParameter
        {
            /// <summary>
            /// Group entries in the order the constructor adds them. The middle four sections grow
            /// with the IO count of the folder's standard alias devices, so the list length differs
            /// from folder to folder.
            /// </summary>
            private List<CodedParameter> mCodedGroupParameterList = new List<CodedParameter>();

            /// <summary>
            /// Adds a fixed header of entries, then four variable sections, then a fixed trailer
            /// ending in CRC. Each variable section gets at least one entry even when it has no
            /// matching IOs.
            /// </summary>
            public CodedGroupParameter(SafetyProjectNode spn, SafetyFolderNode sfn)
            {
                // ErrAckOffset 
                var param = new CodedParameter("ErrAckOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // ErrAckConnected 
                param = new CodedParameter("ErrAckConnected", 0, 0);
                mCodedGroupParameterList.Add(param);

                // IsErrAckStandard 
                param = new CodedParameter("IsErrAckStandard", 0, 0);
                mCodedGroupParameterList.Add(param);

                // RunOffset 
                param = new CodedParameter("RunOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // RunConnected 
                param = new CodedParameter("RunConnected", 0, 0);
                mCodedGroupParameterList.Add(param);

                // IsRunStandard 
                param = new CodedParameter("IsRunStandard", 0, 0);
                mCodedGroupParameterList.Add(param);

                // ComErrOffset 
                param = new CodedParameter("ComErrOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // ComErrConnected 
                param = new CodedParameter("ComErrConnected", 0, 0);
                mCodedGroupParameterList.Add(param);

                // IsComErrStandard 
                param = new CodedParameter("IsComErrStandard", 0, 0);
                mCodedGroupParameterList.Add(param);

                // FbErrOffset 
                param = new CodedParameter("FbErrOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // FbErrConnected 
                param = new CodedParameter("FbErrConnected", 0, 0);
                mCodedGroupParameterList.Add(param);

                // IsFbErrStandard 
                param = new CodedParameter("IsFbErrStandard", 0, 0);
                mCodedGroupParameterList.Add(param);

                // OutErrOffset 
                param = new CodedParameter("OutErrOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // GroupOrderId 
                param = new CodedParameter("GroupOrderId", 0, 0);
                mCodedGroupParameterList.Add(param);

                // ErrAckGOID 
                param = new CodedParameter("ErrAckGOID", 0, 0);
                mCodedGroupParameterList.Add(param);

                // RunGOID 
                param = new CodedParameter("RunGOID", 0, 0);
                mCodedGroupParameterList.Add(param);

                // OutErrConnected 
                param = new CodedParameter("OutErrConnected", 0, 0);
                mCodedGroupParameterList.Add(param);

                // IsOutErrStandard 
                param = new CodedParameter("IsOutErrStandard", 0, 0);
                mCodedGroupParameterList.Add(param);

                // StandardInputsLength 
                param = new CodedParameter("StandardInputsLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // StandardOutputsLength 
                param = new CodedParameter("StandardOutputsLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // SafetyInputsUncodedLength 
                param = new CodedParameter("SafetyInputsUncodedLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // SafetyOutputsUncodedLength 
                param = new CodedParameter("SafetyOutputsUncodedLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // SafetyInputsCodedLength 
                param = new CodedParameter("SafetyInputsCodedLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // SafetyOutputsCodedLength 
                param = new CodedParameter("SafetyOutputsCodedLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // TwinSafeGroupInfoDataLength 
                param = new CodedParameter("TwinSAFEGroupInfoDataLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // FunctionBlockInfoDataLength 
                param = new CodedParameter("FunctionBlockInfoDataLength", 0, 0);
                mCodedGroupParameterList.Add(param);

                // MapDiag 
                param = new CodedParameter("MapDiag", 0, 0);
                mCodedGroupParameterList.Add(param);

                // MapState 
                param = new CodedParameter("MapState", 0, 0);
                mCodedGroupParameterList.Add(param);

                // NumberOfStandardInputs 
                param = new CodedParameter("NumberOfStandardInputs", 0, 0);
                mCodedGroupParameterList.Add(param);

                // NumberOfStandardOutputs 
                param = new CodedParameter("NumberOfStandardOutputs", 0, 0);
                mCodedGroupParameterList.Add(param);

                // NumberOfStandardArrays 
                param = new CodedParameter("NumberOfStandardArrays", 0, 0);
                mCodedGroupParameterList.Add(param);

                // A 1-based suffix counter shared by the four variable sections and reset before
                // each one, so every section starts at _1.
                int instCount = 1;

                // The same alias device list feeds all four sections below.
                List<StandardAliasDevice> aliasDevices = spn.AliasDeviceDirectory.GetStandardAliasDevices(sfn);

                foreach (var alias in aliasDevices)
                {
                    // Only IOs with a non-blank DataType and direction In are counted. For
                    // example, aliases with 3 and 2 such inputs give
                    // StandardInputElements.DataType_1 through DataType_5, numbered in the order
                    // the directory returned the aliases.
                    foreach (IAliasDeviceIO io in from io in alias.IOs
                                                  where !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.In
                                                  select io)
                    {
                        param = new CodedParameter(string.Format("StandardInputElements.DataType_{0}", instCount), 0, 0);
                        mCodedGroupParameterList.Add(param);
                        instCount++;
                    }
                }
                // If no input qualified, instCount is still 1, so a single DataType_1 entry is
                // added and the section is never empty.
                if (instCount == 1)
                {
                    param = new CodedParameter(string.Format("StandardInputElements.DataType_{0}", instCount), 0, 0);
                    mCodedGroupParameterList.Add(param);
                }

                // Output entries restart their numbering at 1, independent of how many inputs were
                // counted.
                instCount = 1;
                foreach (var alias in aliasDevices)
                {
                    // Same rule as the input loop, except only direction Out counts.
                    foreach (IAliasDeviceIO io in from io in alias.IOs
                                                  where !string.IsNullOrWhiteSpace(io.DataType) && io.Direction == IoDirection.Out
                                                  select io)
                    {
                        param = new CodedParameter(string.Format("StandardOutputElements.DataType_{0}", instCount), 0, 0);
                        mCodedGroupParameterList.Add(param);
                        instCount++;
                    }
                }
                // An empty output section also gets one DataType_1 placeholder.
                if (instCount == 1)
                {
                    param = new CodedParameter(string.Format("StandardOutputElements.DataType_{0}", instCount), 0, 0);
                    mCodedGroupParameterList.Add(param);
                }

                instCount = 1;
                // Only aliases with at least one nonzero dimension count, sorted by SdsId, unlike
                // the input and output loops, which keep directory order. Every IO with a
                // non-blank DataType counts, whatever its direction.
                foreach (var alias in aliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).OrderBy(alias => alias.SdsId).ToList())
                {
                    foreach (IAliasDeviceIO io in from io in alias.IOs
                                                  where !string.IsNullOrWhiteSpace(io.DataType)
                                                  select io)
                    {
                        param = new CodedParameter(string.Format("NumberOfArrayElementsList.NumberOfElements_{0}", instCount), 0, 0);
                        mCodedGroupParameterList.Add(param);
                        instCount++;
                    }
                }
                // With no qualifying array IO, a single NumberOfElements_1 placeholder is added.
                if (instCount == 1)
                {
                    param = new CodedParameter(string.Format("NumberOfArrayElementsList.NumberOfElements_{0}", instCount), 0, 0);
                    mCodedGroupParameterList.Add(param);
                }

                instCount = 1;
                // Uses the same filter, ordering and IO selection as the previous loop.
                // NumberOfElements_n and DataType_n therefore pair up one to one, and both lists
                // have the same length.
                foreach (var alias in aliasDevices.Where(elem => elem.NumberOfElementsDim1 != 0 || elem.NumberOfElementsDim2 != 0 || elem.NumberOfElementsDim3 != 0).OrderBy(alias => alias.SdsId).ToList())
                {
                    foreach (IAliasDeviceIO io in from io in alias.IOs
                                                  where !string.IsNullOrWhiteSpace(io.DataType)
                                                  select io)
                    {
                        param = new CodedParameter(string.Format("ArrayBaseTypesList.DataType_{0}", instCount), 0, 0);
                        mCodedGroupParameterList.Add(param);
                        instCount++;
                    }
                }
                // Matches the placeholder rule of the NumberOfArrayElementsList section, so the
                // two lists stay the same length when empty.
                if (instCount == 1)
                {
                    param = new CodedParameter(string.Format("ArrayBaseTypesList.DataType_{0}", instCount), 0, 0);
                    mCodedGroupParameterList.Add(param);
                }

                // NumberOfSafeConnections 
                param = new CodedParameter("NumberOfSafeConnections", 0, 0);
                mCodedGroupParameterList.Add(param);

                // TSGExchangeOutputDataOffset 
                param = new CodedParameter("TSGExchangeOutputDataOffset", 0, 0);
                mCodedGroupParameterList.Add(param);

                // TSGExchangeOutputDataSize 
                param = new CodedParameter("TSGExchangeOutputDataSize", 0, 0);
                mCodedGroupParameterList.Add(param);

                // TSGExchangeOutputDataOffsetCoded 
                param = new CodedParameter("TSGExchangeOutputDataOffsetCoded", 0, 0);
                mCodedGroupParameterList.Add(param);

                // TSGExchangeOutputDataSizeCoded 
                param = new CodedParameter("TSGExchangeOutputDataSizeCoded", 0, 0);
                mCodedGroupParameterList.Add(param);

                // CRC
                param = new CodedParameter("CRC", 0, 0);
                mCodedGroupParameterList.Add(param);
            }
        }

        /// <summary>
        /// User application parameters. The entry list length depends on the application name, and
        /// the class overrides the three CRC computations.
        /// </summary>
        internal class CodedUserApplicationParameter : CodedInstanceParameter
        {
            private List<CodedParameter> mCodedUserApplicationParameterList = new List<CodedParameter>();

            /// <summary>
            /// Returns the live backing list, not a copy, so any change a caller makes to it
            /// changes this object.
            /// </summary>
            public override List<CodedParameter> InstanceParameterList
            {
                get
                {
                    return mCodedUserApplicationParameterList;
                }
            }

            public override List<CodedParameter> CodedInstanceParameterList
            {
                get
                {
                    // Builds a new list on each call that leaves out every
                    // UserApplicationName.Byte_n entry. The name bytes therefore reach only the
                    // uncoded CRC, not the coded channel CRCs. NumberOfUserApplicationNameBytes
                    // does not start with that prefix, so it stays in.
                    return mCodedUserApplicationParameterList.Where(cd => !cd.Name.StartsWith("UserApplicationName")).ToList();
                }
            }

            /// <summary>
            /// A null userApplicationName throws NullReferenceException at the ToCharArray call in
            /// the loop below.
            /// </summary>
            public CodedUserApplicationParameter(string userApplicationName)
            {
                // InternalParameter3 
                var param = new CodedParameter("InternalParameter3", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // InternalParameter4 
                param = new CodedParameter("InternalParameter4", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // InternalParameter5 
                param = new CodedParameter("InternalParameter5", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // InternalParameter6 
                param = new CodedParameter("InternalParameter6", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // HeaderFileCRC 
                param = new CodedParameter("HeaderFileCRC", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // SourceFileCRC 
                param = new CodedParameter("SourceFileCRC", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // NumberOfUserApplicationNameBytes 
                param = new CodedParameter("NumberOfUserApplicationNameBytes", 0, 0);
                mCodedUserApplicationParameterList.Add(param);

                // Adds one entry per UTF-16 char, numbered from 1. The name "ABC" gives Byte_1,
                // Byte_2 and Byte_3, and an empty name adds no byte entries.
                for (int i = 1; i <= userApplicationName.ToCharArray().Count(); i++)
                {
                    param = new CodedParameter(string.Format("UserApplicationName.Byte_{0}", i), 0, 0);
                    mCodedUserApplicationParameterList.Add(param);
                }

                // CRC
                param = new CodedParameter("CRC", 0, 0);
                mCodedUserApplicationParameterList.Add(param);
            }

            /// <summary>
            /// Sorts every entry except CRC by Index and skips InternalParameter3 to
            /// InternalParameter6. For each remaining entry it appends the bytes of Index, then the
            /// leading DataTypeByteLength bytes of UncodedValue. The CRC entry's Index is appended
            /// last, and the whole buffer goes through Crc32Q.
            /// </summary>
            public override uint CalculateUncodedParametersCrc()
            {
                // OrderBy is a stable sort, so entries with equal Index keep their list order in
                // the hashed bytes.
                List<CodedParameter> unCodedParameterList = InstanceParameterList.Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<Byte> dataList = new List<byte>();
                foreach (var param in unCodedParameterList)
                {
                    if (param.Name == "InternalParameter3" ||
                        param.Name == "InternalParameter4" ||
                        param.Name == "InternalParameter5" ||
                        param.Name == "InternalParameter6")
                    {
                        // These four entries contribute neither an index nor a value to the
                        // uncoded CRC.
                        continue;
                    }
                    else
                    {
                        dataList.AddRange(BitConverter.GetBytes(param.Index));
                        // BitConverter writes in machine byte order, so on a little-endian host a
                        // DataTypeByteLength of 1 keeps only the lowest byte of the value. A
                        // length larger than the value's size keeps every byte.
                        dataList.AddRange(BitConverter.GetBytes(param.UncodedValue).Take(param.DataTypeByteLength));
                    }
                }

                // First throws if no entry is named CRC. The constructor always adds one, so this
                // holds unless the live list was changed from outside.
                var p = InstanceParameterList.First(cd => cd.Name == "CRC");
                dataList.AddRange(BitConverter.GetBytes(p.Index));

                // The same Crc32Q algorithm is used for the uncoded and the coded checksums.
                CrcUInt32 crc = new Crc32Q();
                return crc.ComputeChecksum(dataList.ToArray());
            }

            /// <summary>
            /// Hashes the int 113, then CodedValueCc1 of each entry in Index order. No index bytes
            /// are written. Name bytes, CRC and InternalParameter3 to InternalParameter6 are left
            /// out.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                List<CodedParameter> codedParameterList = CodedInstanceParameterList.Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> dataList = new List<byte>();
                // The literal is an int, so four bytes in machine order lead the buffer before any
                // parameter value.
                dataList.AddRange(BitConverter.GetBytes(113));
                foreach (var param in codedParameterList)
                {

                    // The same four internal entries skipped in the uncoded CRC are skipped in the
                    // coded one.
                    if (param.Name == "InternalParameter3" ||
                        param.Name == "InternalParameter4" ||
                        param.Name == "InternalParameter5" ||
                        param.Name == "InternalParameter6")
                    {
                        continue;
                    }
                    else
                    {
                        dataList.AddRange(BitConverter.GetBytes(param.CodedValueCc1));
                    }
                }

                CrcUInt32 crc = new Crc32Q();
                return crc.ComputeChecksum(dataList.ToArray());
            }

            /// <summary>
            /// Differs from the channel 1 computation only in reading CodedValueCc2, so the two
            /// channel checksums cover the same entries in the same order.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                List<CodedParameter> codedParameterList = CodedInstanceParameterList.Where(cd => cd.Name != "CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> dataList = new List<byte>();
                dataList.AddRange(BitConverter.GetBytes(113));
                foreach (var param in codedParameterList)
                {
                    if (param.Name == "InternalParameter3" ||
                        param.Name == "InternalParameter4" ||
                        param.Name == "InternalParameter5" ||
                        param.Name == "InternalParameter6")
                    {
                        continue;
                    }
                    else
                    {
                        dataList.AddRange(BitConverter.GetBytes(param.CodedValueCc2));
                    }
                }

                CrcUInt32 crc = new Crc32Q();
                return crc.ComputeChecksum(dataList.ToArray());
            }
        }

        internal partial class CodedUserApplicationSHA256ChecksumParameter : CodedInstanceParameter
        {
            /// <summary>
            /// Holds 32 byte entries followed by InternalParameter7.CRC. The list has a fixed
            /// length and does not depend on any input.
            /// </summary>
            private List<CodedParameter> mCodedUserApplicationParameterList = new List<CodedParameter>();

            public override List<CodedParameter> InstanceParameterList
            {
                get
                {
                    return mCodedUserApplicationParameterList;
                }
            }

            public override List<CodedParameter> CodedInstanceParameterList
            {
                get
                {
                    // Returns a copy holding every entry, CRC included. Unlike the user
                    // application class, nothing is filtered out here.
                    return mCodedUserApplicationParameterList.ToList();
                }
            }

            /// <summary>
            /// Byte entries are numbered from 0 to 31, while UserApplicationName bytes start at 1.
            /// </summary>
            public CodedUserApplicationSHA256ChecksumParameter()
            {
                CodedParameter param;
                for (int i = 0; i < 32; i++)
                {
                    param = new CodedParameter(string.Format("InternalParameter7.Byte_{0}", i), 0, 0);
                    mCodedUserApplicationParameterList.Add(param);
                }

                // CRC
                param = new CodedParameter("InternalParameter7.CRC", 0, 0);
                mCodedUserApplicationParameterList.Add(param);
            }

            /// <summary>
            /// Same scheme as the user application uncoded CRC, but no entry is skipped. The CRC
            /// entry is identified by the name InternalParameter7.CRC instead of CRC.
            /// </summary>
            public override uint CalculateUncodedParametersCrc()
            {
                List<CodedParameter> unCodedParameterList = InstanceParameterList.Where(cd => cd.Name != "InternalParameter7.CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<Byte> dataList = new List<byte>();
                foreach (var param in unCodedParameterList)
                {
                    dataList.AddRange(BitConverter.GetBytes(param.Index));
                    // Each of the 32 entries contributes its Index bytes and up to
                    // DataTypeByteLength bytes of its uncoded value.
                    dataList.AddRange(BitConverter.GetBytes(param.UncodedValue).Take(param.DataTypeByteLength));
                }

                // Throws if the InternalParameter7.CRC entry has been removed from the live list,
                // since First finds no match.
                var p = InstanceParameterList.First(cd => cd.Name == "InternalParameter7.CRC");
                dataList.AddRange(BitConverter.GetBytes(p.Index));

                CrcUInt32 crc = new Crc32Q();
                return crc.ComputeChecksum(dataList.ToArray());
            }

            /// <summary>
            /// Hashes the int 113 followed by CodedValueCc1 of all 32 byte entries in Index order.
            /// The CRC entry is excluded, and no index bytes are written.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                List<CodedParameter> codedParameterList = CodedInstanceParameterList.Where(cd => cd.Name != "InternalParameter7.CRC").ToList().OrderBy(cd => cd.Index).ToList();

                List<byte> dataList = new List<byte>();
                dataList.AddRange(BitConverter.GetBytes(113));
                foreach (var param in codedParameterList)
                {
                    dataList.AddRange(BitConverter.GetBytes(param.CodedValueCc1));
                }

                CrcUInt32 crc = new Crc32Q();
                return crc.ComputeChecksum(dataList.ToArray());
            }
        }
    }
}
