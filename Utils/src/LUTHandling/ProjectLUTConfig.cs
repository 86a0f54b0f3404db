using System;
using System.Collections.Generic;
using System.Linq;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling
{

    /// <summary>
    /// Holds one look-up table: its name, element type, sizes of up to three dimensions and the
    /// flat list of values in row-major order (dimension 3 varies fastest). DataElements must hold
    /// at least Dim1*Dim2*Dim3 entries before generating the coded layout.
    /// </summary>
    public class ProjectLUTConfig : ICloneable
    {
        // Private vars are used for coded indexing... when memory layout is coded
        private UInt32 NumberOfElemsDim1_c;
        /// <summary>
        /// The _c sizes are set only by Gen2DObjectArrayWithCodedMemoryLayout; they stay 0 until it
        /// runs, so the coded position helpers must not be used before it.
        /// </summary>
        private UInt32 NumberOfElemsDim2_c;
        private UInt32 NumberOfElemsDim3_c;
        public string Name { get; set; }
        public string Comment { get; set; }
        public UInt32 NumberOfElemsDim1 { get; set; }
        public UInt32 NumberOfElemsDim2 { get; set; }
        public UInt32 NumberOfElemsDim3 { get; set; }
        public UInt32 LUTID { get; set; }
        public Guid DataTypeGuid { get; set; }
        public bool ShowInHex { get; set; }
        public List<object> DataElements { get; set; }

        public ProjectLUTConfig()
        {
            // default name for new LUT
            Name = "lutName";
            // no comment
            Comment = "";
            // Set initial number of elements dimension 1
            NumberOfElemsDim1 = 1;
            // Set initial number of elements dimension 2
            NumberOfElemsDim2 = 1;
            // Set initial number of elements dimension 3
            NumberOfElemsDim3 = 1;
            // Default LUT id -> replaced when LUT is auto-added to list of LUTs belonging to project (for SRS)
            LUTID = 0;
            // Set default for showing data elements as hex etc.
            ShowInHex = false;
            // Set empty list of actual LUT data elements
            DataElements = new List<object>();
        }

        /// <summary>
        /// Clone function
        /// </summary>
        /// <returns></returns>
        public object Clone()
        {
            // Every data element is turned into its string form, so a clone holds strings even
            // when the source held floats or other objects. The Guid is rebuilt from its text,
            // giving an equal value.
            return new ProjectLUTConfig
            {
                Name = Name,
                Comment = Comment,
                NumberOfElemsDim1 = NumberOfElemsDim1,
                NumberOfElemsDim2 = NumberOfElemsDim2,
                NumberOfElemsDim3 = NumberOfElemsDim3,
                NumberOfElemsDim1_c = NumberOfElemsDim1_c,
                NumberOfElemsDim2_c = NumberOfElemsDim2_c,
                NumberOfElemsDim3_c = NumberOfElemsDim3_c,
                LUTID = LUTID,
                DataTypeGuid = new Guid(DataTypeGuid.ToString()),
                ShowInHex = ShowInHex,
                DataElements = DataElements.Select<object, object>(obj => obj.ToString()).ToList() // for STRUCTs
            };
        }

        /// <summary>
        /// Function to replace the float values that are defined by the user into
        /// UInt32 values. SRS will use such pseudodefined floating point numbers and merge
        /// them into longer UINT32 values during internal project compilation.
        /// Later on, these merged literals will be parsed into floating point values
        /// and written to the final C header fiele.
        /// 
        /// S-Wizard doesn't use this feature but must provide the strict types for LUT
        /// members. Therefore we replace the user-friendly floating point numbers by the
        /// UINT32 values that we calculated before.
        /// </summary>
        /// <param name="convertedLiterals"></param>
        /// <param name="literalStartIdx"></param>
        public void ReplaceFloatByConvertedUInt32Literals(string[] convertedLiterals, ref int literalStartIdx)
        {
            // One converted literal is taken per data element, in order, and literalStartIdx is
            // advanced so the next LUT continues where this one stopped. convertedLiterals must
            // hold at least Count entries past the start index, or indexing throws.
            List<object> replacedDataElements = new List<object>();

            foreach (object dataElement in DataElements)
            {
                // The element value itself is ignored; only the count of elements matters.
                replacedDataElements.Add(convertedLiterals[literalStartIdx++]);
            }

            // The list is replaced, not edited in place, so other holders of the old list keep the
            // old values.
            DataElements = replacedDataElements;
        }


        /// <summary>
        /// Reverse position memory layout of a 2d array. For example:
        /// The EDM will allocate and write x[1][3][5] the following:
        /// EDM: 4[0]  3[1]  2[2]  1[3]  0[4]
        /// So, even if the user input is not coded, we inject a coded input
        /// (Dim - 1) - EDITOR_IDX
        /// EDITOR_IDX...What the user writes
        /// </summary>
        /// <param name="currIdx"></param>
        /// <param name="maxIdx"></param>
        /// <returns></returns>
        private static UInt32 MapUncodedToCodedIndexPos_CC1(UInt32 currIdx, UInt32 maxIdx)
        {
            // A size-1 dimension (maxIdx 0) always maps to position 0.
            if (maxIdx == 0) return 0;

            // must be even (detail of vclist)
            if ((maxIdx % 2) == 0) maxIdx++;

            // Example: 3 elements gives maxIdx 2, raised to 3, so indices 0,1,2 map to 3,2,1 and
            // slot 0 stays unused. With 4 elements maxIdx 3 stays odd, so 0..3 map to 3..0.
            return (maxIdx - currIdx);
        }

        /// <summary>
        /// This manipulator will not change the LUT memory layout
        /// </summary>
        /// <param name="currIdx"></param>
        /// <returns></returns>
        private static UInt32 MapUncodedToCodedIndexPos_CC2(UInt32 currIdx)
        {
            // Identity mapping: the index is used unchanged in the coded strides.
            return currIdx;
        }

        /// <summary>
        /// Calculate coded array-pos of lut using cc1 for resizing (same as in v11 EDM. However, the LUT handling is slightly different in that case)
        /// </summary>
        /// <param name="Dim1Idx_f"></param>
        /// <param name="Dim2Idx_f"></param>
        /// <param name="Dim3Idx_f"></param>
        /// <returns></returns>
        private UInt32 GetCodedArrayPos_CC1(UInt32 Dim1Idx_f, UInt32 Dim2Idx_f = 0, UInt32 Dim3Idx_f = 0)
        {
            // NumberOfElemsDimN - 1 underflows to UInt32.MaxValue if a size is 0; the sizes are
            // expected to be at least 1.
            UInt32 Dim1Coded = MapUncodedToCodedIndexPos_CC1(Dim1Idx_f, NumberOfElemsDim1 - 1);
            UInt32 Dim2Coded = MapUncodedToCodedIndexPos_CC1(Dim2Idx_f, NumberOfElemsDim2 - 1);
            UInt32 Dim3Coded = MapUncodedToCodedIndexPos_CC1(Dim3Idx_f, NumberOfElemsDim3 - 1);

            // Strides use the enlarged _c sizes. Example: sizes 3x1x1 give _c sizes 4x1x1, and
            // index 0 lands at position 3.
            return Dim1Coded * NumberOfElemsDim2_c * NumberOfElemsDim3_c + Dim2Coded * NumberOfElemsDim3_c + Dim3Coded;
        }

        /// <summary>
        /// Calculate coded array-pos of lut using cc2 for resizing: Same as cc1 but odd number of entries will not be enlarged -> there will be difference between first (reverse position) dimension between CC#1 and absolute access CC#2
        /// </summary>
        /// <param name="Dim1Idx_f"></param>
        /// <param name="Dim2Idx_f"></param>
        /// <param name="Dim3Idx_f"></param>
        /// <returns></returns>
        private UInt32 GetCodedArrayPos_CC2(UInt32 Dim1Idx_f, UInt32 Dim2Idx_f = 0, UInt32 Dim3Idx_f = 0)
        {
            // Same strides as CC1 but without reversing, so the uncoded copy sits at the plain
            // index inside the enlarged array.
            UInt32 Dim1Coded = MapUncodedToCodedIndexPos_CC2(Dim1Idx_f);
            UInt32 Dim2Coded = MapUncodedToCodedIndexPos_CC2(Dim2Idx_f);
            UInt32 Dim3Coded = MapUncodedToCodedIndexPos_CC2(Dim3Idx_f);

            return Dim1Coded * NumberOfElemsDim2_c * NumberOfElemsDim3_c + Dim2Coded * NumberOfElemsDim3_c + Dim3Coded;
        }

        /// <summary>
        /// Creates a two dimensional array of the following format:
        /// Dimension_1: Length of data elements list
        /// Dimension_2: 0: LUT entries, 1: LUT entries uncoded
        /// </summary>
        /// <returns></returns>
        public object[][] Gen2DObjectArrayWithCodedMemoryLayout()
        {
            // Calculate real memory layout of LUT -> if "1" dimension is greater than 1, additional dimension has to be added to LUT
            // when one dimensions is greater than 1, however, all other dimensions must equal 1 (because the 1 is used to distinguish whether dimension is there or not)
            NumberOfElemsDim1_c = (NumberOfElemsDim1 > 1) ? NumberOfElemsDim1 + 1 : NumberOfElemsDim1;
            // Each dimension above 1 grows by one slot; a size of 1 stays 1. Example: 2x3x1 gives
            // 3x4x1, so the result has 12 rows for 6 values.
            NumberOfElemsDim2_c = (NumberOfElemsDim2 > 1) ? NumberOfElemsDim2 + 1 : NumberOfElemsDim2;
            NumberOfElemsDim3_c = (NumberOfElemsDim3 > 1) ? NumberOfElemsDim3 + 1 : NumberOfElemsDim3;

            // Fewer data elements than the product of sizes would leave slots unfilled or read
            // past the array, so it fails here instead. Extra elements beyond the product are
            // ignored.
            if ((DataElements == null) || ((NumberOfElemsDim1 * NumberOfElemsDim2 * NumberOfElemsDim3) > DataElements.Count<object>()))
            {
                throw new Exception(string.Format("Failed generating array with coded memory layout for Project LUT '{0}' due to inconsistent config object.", Name));
            }

            // Get object array of data elements
            object[] dataElemsArray = DataElements.ToArray();

            // Create array of arrays containing two elements: Coded LUT element and uncoded LUT element
            object[][] transformedDataElems = new object[NumberOfElemsDim1_c * NumberOfElemsDim2_c * NumberOfElemsDim3_c][];

            // Allocate each element
            for (int i = 0; i < transformedDataElems.Length; i++)
            {
                // Every row starts as {null, null}; the slots added by enlargement keep nulls.
                transformedDataElems[i] = new object[2];
            }

            // Fill two-dimensional array with the data
            UInt32 dataElemArrayIdx = 0;
            // Loop order must match the row-major order of DataElements, since dataElemArrayIdx
            // walks the flat list.
            for (UInt32 Dim1Idx = 0; Dim1Idx < NumberOfElemsDim1; Dim1Idx++)
            {
                for (UInt32 Dim2Idx = 0; Dim2Idx < NumberOfElemsDim2; Dim2Idx++)
                {
                    for (UInt32 Dim3Idx = 0; Dim3Idx < NumberOfElemsDim3; Dim3Idx++)
                    {
                        // Coded element
                        transformedDataElems[GetCodedArrayPos_CC1(Dim1Idx, Dim2Idx, Dim3Idx)][0] = dataElemsArray[dataElemArrayIdx];

                        // Uncoded element is the same, since number of elements remain unchanged.
                        // By creating an uncoded list, the array positions of data elements are "synchronized".
                        // Since GetCodedArrayPos_CC2 does not change index if size (num. dimensions) is odd ( mod(x,2)=0 -> (dim+1))
                        transformedDataElems[GetCodedArrayPos_CC2(Dim1Idx, Dim2Idx, Dim3Idx)][1] = dataElemsArray[dataElemArrayIdx];

                        // Next index
                        dataElemArrayIdx++;
                    }
                }
            }
            // Column 0 holds the reversed (CC1) layout and column 1 the straight (CC2) layout of
            // the same values.
            return transformedDataElems;
        }

    }
}
