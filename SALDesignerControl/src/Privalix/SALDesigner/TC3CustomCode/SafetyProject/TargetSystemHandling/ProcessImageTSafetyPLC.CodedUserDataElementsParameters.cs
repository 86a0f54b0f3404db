/*
 * Builds the coded parameter lists that describe user data elements, meaning data types and
 * offsets, for safety connections and for standard group inputs and outputs of a safety PLC
 * process image. It also computes a CRC over each list for two coding channels. Each constructor
 * walks the matching IOs of one alias device, or of every standard alias device in a folder, and
 * adds one numbered entry per IO tagged with the class's Id as Index. It adds a single placeholder
 * entry when nothing matched, then appends a trailing entry named "CRC". The checksum methods drop
 * that entry, order the rest by Index, and hash the Id followed by each entry's channel-specific
 * coded value with Crc32Q seeded with zero. The output variants reuse the input classes' checksum
 * code by overriding Id (116 becomes 117) and the list properties.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject;
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.Crc;
using Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling
{
    public abstract partial class ProcessImageTSafetyPLC : TargetSystemProcessImage
    {
        internal partial class CodedConnectionSafeUserParaParameter : CodedInstanceParameter
        {

            #region Coded checksum calculation

            /// <summary>
            /// The checksum input is the Id bytes followed by CodedValueCc2 of every entry except
            /// "CRC", taken in Index order and hashed with Crc32Q seeded with zero. Excluding the
            /// CRC entry keeps the stored checksum out of its own input.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                // The CRC entry is recognised only by its name. LINQ OrderBy is a stable sort, so
                // entries that share an Index keep their list order.
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                // BitConverter writes the Id in the platform's byte order, and it always comes
                // first in the hashed bytes.
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc2));
                }

                // A fresh Crc32Q is created per call, so no checksum state carries over between
                // calls.
                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            #endregion
        }

        /// <summary>
        /// This class holds one DataType_n entry for each safe input IO of an alias device that has
        /// a data type, plus a placeholder when there are none, followed by a trailing CRC entry.
        /// </summary>
        internal class CodedConnectionSafeInUserDataElementsParameter : CodedInstanceParameter
        {


            #region Private/Internals

            /// <summary>
            /// One list backs both InstanceParameterList and CodedInstanceParameterList, so both
            /// properties expose the same entry objects. Derived classes that override those
            /// properties do not see this private list.
            /// </summary>
            private List<CodedParameter> mCodedConnectionSafeInUserDataElementsParameterList = new List<CodedParameter>();
            private const int ID = 116;

            /// <summary>
            /// Id is virtual, so the output subclasses replace 116 with 117. The value serves as
            /// the Index of each entry and as the first four bytes of the checksum input.
            /// </summary>
            protected virtual int Id => ID;

            #endregion

            #region Coded parameter lists


            public override List<CodedParameter> InstanceParameterList => this.mCodedConnectionSafeInUserDataElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedConnectionSafeInUserDataElementsParameterList;

            #endregion

            public CodedConnectionSafeInUserDataElementsParameter(ProcessImageTSafetyPLC pImageTSafetyPLC,
                                                                  SafetyAliasDevice safetyAliasDevice) : base()
            {
                CodedParameter codedParameter;
                // Numbering starts at 1, so names are one-based and i still equal to 1 after the
                // loop means no IO matched. For example, two matching IOs produce DataType_1 and
                // DataType_2 and leave i at 3.
                int i = 1;
                // An IO qualifies when its SafetyType shares any bit with SafetyAny, its DataType
                // is not blank, and it is an input. Entries follow the device's IO order.
                foreach (var io in safetyAliasDevice.IOs
                                                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0
                                                                    && !string.IsNullOrWhiteSpace(io.DataType)
                                                                    && io.Direction == IoDirection.In))
                {
                    codedParameter = new CodedParameter("DataType_" + i.ToString());
                    // This is a virtual call inside a constructor, so it dispatches to the
                    // most-derived override. An instance of an output subclass therefore tags
                    // these entries with 117.
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);

                    i++;
                }

                if (i == 1)
                {
                    // add one dummy coded parameter, since the count of the coded parameter may not be zero
                    codedParameter = new CodedParameter("DataType_" + i.ToString());
                    // The placeholder carries the same name pattern and Index as a real entry, so
                    // it is part of the checksum input.
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);
                }

                // The CRC entry gets no Index here. It is always last in the list and is skipped
                // by name when checksums are computed.
                codedParameter = new CodedParameter("CRC");
                this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);
            }

            #region Coded checksum calculation

            /// <summary>
            /// Channel 1 hashes CodedValueCc1 and channel 2 hashes CodedValueCc2; the two methods
            /// are otherwise identical. With two entries the bytes are Id, then DataType_1, then
            /// DataType_2.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                // Every non-CRC entry has Index equal to Id and the sort is stable, so the order
                // is the construction order, which is the device's IO order.
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc1));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            /// <summary>
            /// This builds the same byte layout as channel 1 but uses each entry's CodedValueCc2.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc2));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            #endregion
        }

        /// <summary>
        /// This is the offset counterpart of the input data-type list. It produces one Offset_n
        /// entry per safe input IO with a data type, under the same Id of 116 and the same
        /// placeholder and CRC rules.
        /// </summary>
        internal class CodedConnectionSafeInUserDataElementsOffsetsParameter : CodedInstanceParameter
        {
            /// <summary>
            /// This list is separate from the data-type class's list despite the similar name. Both
            /// list properties return it.
            /// </summary>
            private List<CodedParameter> mCodedConnectionSafeInUserDataElementsParameterList = new List<CodedParameter>();
            private const int ID = 116;

            /// <summary>
            /// Virtual like the data-type class's Id, but no subclass in this document overrides
            /// it.
            /// </summary>
            protected virtual int Id => ID;

            #region Coded parameter lists


            public override List<CodedParameter> InstanceParameterList => this.mCodedConnectionSafeInUserDataElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedConnectionSafeInUserDataElementsParameterList;

            #endregion

            public CodedConnectionSafeInUserDataElementsOffsetsParameter(ProcessImageTSafetyPLC pImageTSafetyPLC,
                                                                        SafetyAliasDevice safetyAliasDevice) : base()
            {
                CodedParameter codedParameter;
                // One-based counter; its value 1 after the loop triggers the placeholder.
                int i = 1;
                // The filter matches the input data-type class, so Offset_n and DataType_n with
                // the same n refer to the same IO.
                foreach (var io in safetyAliasDevice.IOs
                                                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0
                                                                    && !string.IsNullOrWhiteSpace(io.DataType)
                                                                    && io.Direction == IoDirection.In))
                {
                    codedParameter = new CodedParameter("Offset_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);

                    i++;
                }

                // When no IO matches, a single Offset_1 entry keeps the list from holding only the
                // CRC entry.
                if (i == 1)
                {
                    // add one dummy coded parameter, since the count of the coded parameter may not be zero
                    codedParameter = new CodedParameter("Offset_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);
                }

                // The CRC entry is appended last without an Index and is excluded by name from
                // both checksums.
                codedParameter = new CodedParameter("CRC");
                this.mCodedConnectionSafeInUserDataElementsParameterList.Add(codedParameter);
            }

            #region Coded checksum calculation

            /// <summary>
            /// The Id comes first, then CodedValueCc1 of each Offset_n entry in construction order,
            /// since all entries share Index 116.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc1));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            /// <summary>
            /// This uses the same layout as the channel 1 method, with CodedValueCc2 values.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc2));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            #endregion
        }


        /// <summary>
        /// This holds Offset_n entries for safe output IOs. It inherits both checksum methods from
        /// the input data-type class, and those methods read the overridden list properties and Id.
        /// As a result, they hash 117 followed by the entries built in this constructor.
        /// </summary>
        internal class CodedConnectionSafeOutUserDataElementsOffsetsParameter : CodedConnectionSafeInUserDataElementsParameter
        {
            /// <summary>
            /// This is the list that the overridden properties and the inherited checksum methods
            /// operate on.
            /// </summary>
            private List<CodedParameter> mCodedConnectionSafeOutUserDataElementsParameterList = new List<CodedParameter>();
            private const int ID = 117;
            /// <summary>
            /// The override changes the Index given to each entry and the leading bytes of both
            /// checksums from 116 to 117.
            /// </summary>
            protected override int Id => ID;

            #region Coded parameter lists

            public override List<CodedParameter> InstanceParameterList => this.mCodedConnectionSafeOutUserDataElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedConnectionSafeOutUserDataElementsParameterList;

            #endregion

            #region Constructor

            /// <summary>
            /// The base constructor runs first and fills the base class's private list from the
            /// device's input IOs. That list is not reachable through this class's overridden
            /// properties.
            /// </summary>
            public CodedConnectionSafeOutUserDataElementsOffsetsParameter(ProcessImageTSafetyPLC pImageTSafetyPLC,
                                                                         SafetyAliasDevice safetyAliasDevice) : base(pImageTSafetyPLC, safetyAliasDevice)

            {
                CodedParameter codedParameter;
                int i = 1;
                // The filter has the same safety and data-type conditions as the input classes but
                // selects output IOs.
                foreach (var io in safetyAliasDevice.IOs
                                                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0
                                                                    && !string.IsNullOrWhiteSpace(io.DataType)
                                                                    && io.Direction == IoDirection.Out))
                {
                    codedParameter = new CodedParameter("Offset_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);

                    i++;
                }

                // A single placeholder Offset_1 entry stands in when no safe output IO has a data
                // type.
                if (i == 1)
                {
                    // add one dummy coded parameter, since the count of the coded parameter may not be zero
                    codedParameter = new CodedParameter("Offset_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);
                }

                // The trailing CRC entry is skipped by name in the inherited checksum methods.
                codedParameter = new CodedParameter("CRC");
                this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);
            }

            #endregion
        }

        /// <summary>
        /// This holds DataType_n entries for safe output IOs. It reuses the input data-type class's
        /// checksum methods through the overridden Id of 117 and the overridden list properties.
        /// </summary>
        internal class CodedConnectionSafeOutUserDataElementsParameter : CodedConnectionSafeInUserDataElementsParameter
        {
            private List<CodedParameter> mCodedConnectionSafeOutUserDataElementsParameterList = new List<CodedParameter>();
            private const int ID = 117;
            /// <summary>
            /// Both the Index stamped on each entry and the checksum prefix become 117.
            /// </summary>
            protected override int Id => ID;

            #region Coded parameter lists

            public override List<CodedParameter> InstanceParameterList => this.mCodedConnectionSafeOutUserDataElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedConnectionSafeOutUserDataElementsParameterList;

            #endregion



            #region Constructor

            /// <summary>
            /// After the base constructor finishes with its own private list, this constructor
            /// builds the output list that the properties expose.
            /// </summary>
            public CodedConnectionSafeOutUserDataElementsParameter(ProcessImageTSafetyPLC pImageTSafetyPLC,
                                                                  SafetyAliasDevice safetyAliasDevice) : base(pImageTSafetyPLC, safetyAliasDevice)

            {
                CodedParameter codedParameter;
                int i = 1;
                foreach (var io in safetyAliasDevice.IOs
                                                    .Where(io => (io.SafetyType & IoSafetyType.SafetyAny) != 0
                                                                    && !string.IsNullOrWhiteSpace(io.DataType)
                                                                    && io.Direction == IoDirection.Out))
                {
                    // The numbering is independent of the input list, so input and output lists
                    // both start at DataType_1.
                    codedParameter = new CodedParameter("DataType_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);

                    i++;
                }

                // A placeholder DataType_1 entry keeps the output list non-empty apart from the
                // CRC entry.
                if (i == 1)
                {
                    // add one dummy coded parameter, since the count of the coded parameter may not be zero
                    codedParameter = new CodedParameter("DataType_" + i.ToString());
                    codedParameter.Index = this.Id;
                    this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);
                }

                codedParameter = new CodedParameter("CRC");
                this.mCodedConnectionSafeOutUserDataElementsParameterList.Add(codedParameter);
            }

            #endregion
        }

        /// <summary>
        /// This holds one DataType_n entry for each input IO with a data type across every standard
        /// alias device in a folder. Unlike the connection classes, it does not filter on
        /// SafetyType.
        /// </summary>
        internal class CodedGroupStandardInputElementsParameter : CodedInstanceParameter
        {
            private List<CodedParameter> mCodedGroupStandardInputElementsParameterList = new List<CodedParameter>();
            private const int ID = 116;

            protected virtual int Id => ID;

            #region Coded parameter lists

            public override List<CodedParameter> InstanceParameterList => this.mCodedGroupStandardInputElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedGroupStandardInputElementsParameterList;

            #endregion

            /// <summary>
            /// The alias device directory is reached through the project node, and the folder node
            /// selects which standard alias devices are included.
            /// </summary>
            public CodedGroupStandardInputElementsParameter(SafetyProjectNode spn, SafetyFolderNode sfn) : base()
            {
                CodedParameter codedParameter;
                // The counter is shared across devices, so numbering continues between them. For
                // example, two matching IOs on the first device and one on the second yield
                // DataType_1 to DataType_3.
                int i = 1;
                // The order in which GetStandardAliasDevices returns devices determines the entry
                // numbers.
                foreach (var aliasDevice in spn.AliasDeviceDirectory.GetStandardAliasDevices(sfn))
                {
                    foreach (var io in aliasDevice.IOs
                                                    .Where(io => !string.IsNullOrWhiteSpace(io.DataType)
                                                                    && io.Direction == IoDirection.In))
                    {
                        codedParameter = new CodedParameter("DataType_" + i.ToString());
                        // Virtual dispatch means the output subclass's Id of 117 is used here.
                        codedParameter.Index = Id;
                        this.mCodedGroupStandardInputElementsParameterList.Add(codedParameter);
                        i++;
                    }
                }
                if (i == 1)
                {
                    // add one dummy coded parameter, since the count of the coded parameter may not be zero
                    codedParameter = new CodedParameter("DataType_" + i.ToString());
                    // The placeholder's Index comes from this class's constant ID, which is 116,
                    // rather than from the virtual Id. It therefore stays 116 in a subclass that
                    // overrides Id.
                    codedParameter.Index = ID;
                    this.mCodedGroupStandardInputElementsParameterList.Add(codedParameter);
                }
                // The CRC entry is added last without an Index, and the checksum methods drop it
                // by name.
                codedParameter = new CodedParameter("CRC");
                this.mCodedGroupStandardInputElementsParameterList.Add(codedParameter);
            }

            #region Coded checksum calculation

            /// <summary>
            /// The hashed bytes are the Id followed by CodedValueCc1 of every DataType_n entry,
            /// ordered by Index with ties kept in list order.
            /// </summary>
            public override uint CalculateCodedChannel1ParametersCrc()
            {
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc1));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            /// <summary>
            /// This is the same computation as channel 1 using CodedValueCc2.
            /// </summary>
            public override uint CalculateCodedChannel2ParametersCrc()
            {
                var codedParameterList = this.CodedInstanceParameterList
                                            .Where(cd => cd.Name != "CRC")
                                            .ToList()
                                            .OrderBy(cd => cd.Index)
                                            .ToList();

                List<byte> bytes = new List<byte>();
                bytes.AddRange(BitConverter.GetBytes(this.Id));
                foreach (CodedParameter parameter in codedParameterList)
                {
                    bytes.AddRange(BitConverter.GetBytes(parameter.CodedValueCc2));
                }

                return new Crc32Q(0u).ComputeChecksum(bytes.ToArray());
            }

            #endregion
            }

        internal partial class CodedGroupStandardOutputElementsParameter : CodedGroupStandardInputElementsParameter
        {
            /// <summary>
            /// Overriding Id with 117 changes the Index given by the base constructor's loop and
            /// the leading bytes of both inherited checksums.
            /// </summary>
            private const int ID = 117;

            protected override int Id => ID;

            #region Coded parameter lists
            /// <summary>
            /// Both list properties are redirected to the output list, so the inherited checksum
            /// methods hash only the output entries.
            /// </summary>
            public override List<CodedParameter> InstanceParameterList => this.mCodedGroupStandardOutputElementsParameterList;

            public override List<CodedParameter> CodedInstanceParameterList => this.mCodedGroupStandardOutputElementsParameterList;

            #endregion
        }
    }
}
