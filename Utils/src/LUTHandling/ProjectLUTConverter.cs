/*
 * Turns a ProjectLUTConfig into C source text: a namespace block holding a DEF_LUT_TYPE macro line
 * sized by the LUT's dimensions and a static const initializer listing every data element.
 * CreateLUTCDefinition drives the output, GetDataTypeString supplies the safe type name for the
 * macro, GetDataElementString renders each element as a literal, and GetDataTypeSuffix adds the U
 * or f suffix. All three lookups switch on the string form of DataTypeGuid, so a data type must
 * appear in each switch to render consistently. No state is kept between calls.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Globalization;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.LUTHandling
{
    public static class ProjectLUTConverter
    {
        /// <summary>
        /// Creates a source file definition from name and type of LUT config
        /// </summary>
        /// <param name="groupName"></param>
        /// <param name="lutConfig"></param>
        /// <returns></returns>
        public static string CreateLUTCDefinition(string groupName, ProjectLUTConfig lutConfig)
        {
            // Determine array layout
            int numberOfElemsDim1Gt1 = 0;
            // Counts the dimensions whose size exceeds 1, so a size of 0 or 1 counts as absent.
            // For 4x1x3 the count is 2, and for 1x1x1 it is 0.
            if (lutConfig.NumberOfElemsDim1 > 1) { numberOfElemsDim1Gt1++; }
            if (lutConfig.NumberOfElemsDim2 > 1) { numberOfElemsDim1Gt1++; }
            if (lutConfig.NumberOfElemsDim3 > 1) { numberOfElemsDim1Gt1++; }

            // Map arg. 2,3,4,... vs macro argument 2,1,0...
            // reverse position     : see below... order of macro arguments is reversed
            // forward position[ =  (numOfDims - 1) - posMEM
            // reverse position[   =   posMEM


            // Build declaration and definition
            StringBuilder fullDefBuilder = new StringBuilder(string.Empty);
            // The group name becomes a namespace around both the type macro and the table, and the
            // namespace is closed at the end of the method.
            fullDefBuilder.AppendFormat("namespace {0}{1}", groupName, Environment.NewLine);
            fullDefBuilder.Append("{" + Environment.NewLine);
            // Picks the macro by the number of dimensions above 1. The sizes are written after the
            // type name in Dim1, Dim2, Dim3 order, skipping absent dimensions, and the element
            // type comes last.
            switch (numberOfElemsDim1Gt1)
            {
                // Example: a 1x5x1 table named tbl of safeUINT8 gives DEF_LUT_TYPE(tbl_t, 5,
                // safeUINT8);
                case 1:
                    // With one dimension above 1 the size written is the product of all three,
                    // which equals whichever dimension is the larger one.
                    fullDefBuilder.AppendFormat("\tDEF_LUT_TYPE({2}_t, {1}, {0});", GetDataTypeString(lutConfig), lutConfig.NumberOfElemsDim1 * lutConfig.NumberOfElemsDim2 * lutConfig.NumberOfElemsDim3, lutConfig.Name);
                    break;
                case 2:
                    // The outer size is Dim1 if present, otherwise Dim2, and the inner size is
                    // Dim3 if present, otherwise Dim2. So 3x1x4 gives (tbl_t, 3, 4, type), 1x2x5
                    // gives (tbl_t, 2, 5, type) and 3x2x1 gives (tbl_t, 3, 2, type).
                    fullDefBuilder.AppendFormat("\tDEF_LUT_TYPE_2D({3}_t, {2}, {1}, {0});", GetDataTypeString(lutConfig), (lutConfig.NumberOfElemsDim3 > 1 ? lutConfig.NumberOfElemsDim3 : lutConfig.NumberOfElemsDim2), (lutConfig.NumberOfElemsDim1 > 1 ? lutConfig.NumberOfElemsDim1 : lutConfig.NumberOfElemsDim2), lutConfig.Name);
                    break;
                case 3:
                    // Example: 2x3x4 of safeINT16 gives DEF_LUT_TYPE_3D(tbl_t, 2, 3, 4,
                    // safeINT16);
                    fullDefBuilder.AppendFormat("\tDEF_LUT_TYPE_3D({4}_t, {3}, {2}, {1}, {0});", GetDataTypeString(lutConfig), lutConfig.NumberOfElemsDim3, lutConfig.NumberOfElemsDim2, lutConfig.NumberOfElemsDim1, lutConfig.Name);
                    break;
                default:
                    // When every dimension is 0 or 1, for instance 1x1x1, the whole builder is
                    // dropped and the caller gets an empty string, without even the namespace.
                    return string.Empty;
            }

            // Two line breaks end the macro line and leave one blank line before the table.
            fullDefBuilder.Append(Environment.NewLine);
            fullDefBuilder.Append(Environment.NewLine);


            // The table uses the type name the macro defined, for example static const tbl_t tbl
            // =, and its opening brace goes on the next line.
            fullDefBuilder.AppendFormat("\tstatic const {0}_t {0} ={1}", lutConfig.Name, Environment.NewLine);
            fullDefBuilder.Append("\t{" + Environment.NewLine);

            // We need this list because lists are safer for big bloating strings
            List<String> stringsToMergeL = new List<string>();

            // These offsets only feed the index trailer such as //[1][0][2] written after each
            // element.
            int dim1_off = 0;
            int dim2_off = 0;
            int dim3_off = 0;

            // dimCnt walks DataElements in order, with Dim3 varying fastest and Dim1 slowest.
            // DataElements must therefore hold at least Dim1*Dim2*Dim3 entries, or the list
            // indexer throws.
            int dimCnt = 0;

            // The data type of the entries will be set during header file creation
            StringBuilder sMemoryDefinition = new StringBuilder();

            // This is the element count used by the comma rule. Every element except the one at
            // this 1-based position gets a trailing comma, so 2x1x1 yields "a," and then "b".
            UInt32 NLastIdx = lutConfig.NumberOfElemsDim1 * lutConfig.NumberOfElemsDim2 * lutConfig.NumberOfElemsDim3;

            // OBJECTS
            for (int dim1s = 0; dim1s < lutConfig.NumberOfElemsDim1; dim1s++)
            {
                dim1_off = dim1s;

                // Three row shapes are possible. When only Dim1 exceeds 1, as in 3x1x1, the else
                // branch writes one row per Dim1 index with //[i]. Otherwise the Dim2 loop runs,
                // even if Dim2 is 1.
                if (lutConfig.NumberOfElemsDim2 > 1 || lutConfig.NumberOfElemsDim3 > 1)
                {
                    for (int dim2s = 0; dim2s < lutConfig.NumberOfElemsDim2; dim2s++)
                    {
                        dim2_off = dim2s;

                        // A third dimension is visited here whenever it is above 1, also for sizes
                        // like Nx1xM.
                        if (lutConfig.NumberOfElemsDim3 > 1)
                        {
                            // With Dim3 above 1, each element row carries a three-index trailer.
                            // For 1x1x4 the rows are //[0][0][0] through //[0][0][3].
                            for (int dim3s = 0; dim3s < lutConfig.NumberOfElemsDim3; dim3s++)
                            {
                                dim3_off = dim3s;

                                sMemoryDefinition.Append("\t\t");
                                // The post-increment makes the comma check below see the count of
                                // elements written so far, including this one.
                                sMemoryDefinition.Append(GetDataElementString(lutConfig, lutConfig.DataElements[dimCnt++]));
                                if ((dimCnt) < NLastIdx)
                                {
                                    sMemoryDefinition.Append(",");
                                }
                                // The trailer is a C line comment, so it comes after the comma and
                                // the row still compiles as an initializer entry.
                                sMemoryDefinition.Append(string.Format(" //[{0}][{1}][{2}]", dim1_off, dim2_off, dim3_off));
                                sMemoryDefinition.Append(Environment.NewLine);
                            }
                            dim3_off = 0;
                        }
                        else
                        {
                            // Here Dim3 is at most 1, so one row is written per Dim2 index with a
                            // two-index trailer. For 2x3x1 the trailers run from //[0][0] to
                            // //[1][2].
                            sMemoryDefinition.Append("\t\t");
                            sMemoryDefinition.Append(GetDataElementString(lutConfig, lutConfig.DataElements[dimCnt++]));
                            if ((dimCnt) < NLastIdx)
                            {
                                sMemoryDefinition.Append(",");
                            }
                            sMemoryDefinition.Append(string.Format(" //[{0}][{1}]", dim1_off, dim2_off));
                            sMemoryDefinition.Append(Environment.NewLine);
                        }
                    }
                    dim2_off = 0;
                }
                else
                {
                    // This is a plain one-dimensional row. It is also used for 1x1x1 element
                    // writing, although that size returns earlier.
                    sMemoryDefinition.Append("\t\t");
                    sMemoryDefinition.Append(GetDataElementString(lutConfig, lutConfig.DataElements[dimCnt++]));
                    if ((dimCnt) < NLastIdx)
                    {
                        sMemoryDefinition.Append(",");
                    }
                    sMemoryDefinition.Append(string.Format(" //[{0}]", dim1_off));
                    sMemoryDefinition.Append(Environment.NewLine);
                }
            }


            // Add one element per row to list
            stringsToMergeL.Add(sMemoryDefinition.ToString());

            // With a single entry, the text is appended without the extra line break and tab.
            foreach (string stm in stringsToMergeL)
            {
                fullDefBuilder.Append(stm);

                if (stringsToMergeL.Count > 1)
                {
                    fullDefBuilder.Append(Environment.NewLine);
                    fullDefBuilder.Append("\t\t");
                }
            }
            // Because the count is one, a space is added, so the closing line reads as a space, a
            // tab and "};" after the last element's line break.
            if (stringsToMergeL.Count == 1)
            {
                fullDefBuilder.Append(" ");
            }

            fullDefBuilder.Append("\t};");
            // The first brace closes the initializer and this one closes the namespace opened at
            // the start.
            fullDefBuilder.Append(Environment.NewLine + "};" + Environment.NewLine);

            string sDefs = fullDefBuilder.ToString();
            return sDefs;
        }


        /// <summary>
        /// Provides the suffic used after the user-friendly literal to parse valid source code
        /// </summary>
        /// <param name="guid"></param>
        /// <returns></returns>
        public static string GetDataTypeSuffix(string guid)
        {
            // Matching is by exact string. Guid.ToString() yields lowercase hex in dashed form,
            // which is why the labels are written that way. "U" goes with the types
            // GetDataTypeString maps to safeUINT8, safeUINT16 and safeUINT32, "f" with
            // safeFLOAT32, and an empty suffix with the signed types, bool and any unknown string.
            switch (guid)
            {
                case "18071995-0000-0000-0000-000000000003":
                    return "";
                case "18071995-0000-0000-0000-000000000002":
                    return "U";
                case "18071995-0000-0000-0000-000000000006":
                    return "";
                case "18071995-0000-0000-0000-000000000005":
                    return "U";
                case "18071995-0000-0000-0000-000000000009":
                    return "";
                case "18071995-0000-0000-0000-000000000008":
                    return "U";
                case "18071995-0000-0000-0000-000000000010": // Seems not to be supported in TCSofSafety
                    return "";
                case "18071995-0000-0000-0000-00000000000d":
                    return "f";
                default:
                    return "";
            }
        }

        /// <summary>
        /// Return actual initialization data, without parantheses and so on
        /// </summary>
        /// <param name="lutConfig"></param>
        /// <param name="toConvert"></param>
        /// <returns></returns>
        private static string GetDataElementString(ProjectLUTConfig lutConfig, object toConvert)
        {
            // toPreview starts empty, so an element whose text fails to parse for its type comes
            // back as an empty string rather than throwing, except for the float case in hex mode.
            string toPreview = string.Empty;

            // The UI in the "assistent" edition will display the actual contents as desired.
            // This won't work when using FileModel based v11 files as however, because TCSofSafety doesn't support suffixed hex values.
            // So we parse the option and give the "preview" device (the editor).
            if (lutConfig.ShowInHex)
            {
                // Use integer suffix and hex format
                switch (lutConfig.DataTypeGuid.ToString())
                {
                    // Signed types stay decimal even in hex mode. Their suffix lookup returns
                    // empty, so -5 becomes "-5".
                    case "18071995-0000-0000-0000-000000000003":
                        sbyte parsedLiteralI1;
                        if (sbyte.TryParse(toConvert.ToString(), out parsedLiteralI1))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralI1, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000002":
                        byte parsedLiteralUI1;
                        if (byte.TryParse(toConvert.ToString(), out parsedLiteralUI1))
                        {
                            // Unsigned values are written as fixed-width uppercase hex with the U
                            // suffix. For example, 255 becomes 0xFFU and 10 becomes 0x0AU.
                            toPreview = string.Format("0x{0:X2}{1}", parsedLiteralUI1, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000006":
                        Int16 parsedLiteralI2;
                        if (Int16.TryParse(toConvert.ToString(), out parsedLiteralI2))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralI2, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000005":
                        UInt16 parsedLiteralUI2;
                        if (UInt16.TryParse(toConvert.ToString(), out parsedLiteralUI2))
                        {
                            // The four-digit width pads small values, so 1234 becomes 0x04D2U.
                            toPreview = string.Format("0x{0:X4}{1}", parsedLiteralUI2, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000009":
                        Int32 parsedLiteralI4;
                        if (Int32.TryParse(toConvert.ToString(), out parsedLiteralI4))
                        {
                            // In C, -2147483648 is a unary minus applied to a constant that does
                            // not fit in int, so the minimum is written as an expression that
                            // stays int.
                            if (parsedLiteralI4 != Int32.MinValue)
                            {
                                toPreview = string.Format("{0}{1}", parsedLiteralI4, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                            else // minimum value written as an expression, like the INT_MIN macro
                            {
                                toPreview = string.Format("(-0x7FFFFFFF-1)", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000008":
                        UInt32 parsedLiteralUI4;
                        if (UInt32.TryParse(toConvert.ToString(), out parsedLiteralUI4))
                        {
                            // The eight-digit width pads small values, so 255 becomes 0x000000FFU.
                            toPreview = string.Format("0x{0:X8}{1}", parsedLiteralUI4, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000010":
                        bool parsedLiteralBOOL;
                        // bool.TryParse ignores case and surrounding whitespace, so "True" and "
                        // false " both parse, and the output is always lowercase true or false.
                        if (bool.TryParse(toConvert.ToString(), out parsedLiteralBOOL))
                        {
                            if (parsedLiteralBOOL)
                            {
                                toPreview = string.Format("true", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                            else
                            {
                                toPreview = string.Format("false", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                        }
                        break;
                    case "18071995-0000-0000-0000-00000000000d":
                        // In case of a floating point type, HEX literal has no meaning. Ok, TC3 supports hex encoded floating point values, but
                        // this make no sense at all. However, instead of guarding the options menu, we show the dot for floating point types anyway.
                        // Otherwise one would have no way of identifiying a floating point data type just by looking at its LUT data elements.

                        float fhex = float.Parse(Convert.ToString(toConvert, CultureInfo.InvariantCulture), NumberStyles.Any, CultureInfo.InvariantCulture);
                        // The "R" format keeps enough digits to round-trip the float. The dot
                        // check then makes the literal look like a float: 1 becomes "1.f" and 2.5
                        // becomes "2.5f". Because this case uses Parse, input that cannot be read
                        // throws FormatException.
                        toPreview = fhex.ToString("R", CultureInfo.InvariantCulture);
                        toPreview += toPreview.IndexOf('.') >= 0 ? GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()) : "." + GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString());
                        break;
                    // In hex mode, any other type GUID, including structure types, leaves the
                    // result empty.
                    default:
                        break;
                }
            }
            else
            {
                // Use NO integer suffix and use decimal format (that is default for EDM V11)
                switch (lutConfig.DataTypeGuid.ToString())
                {
                    // In decimal mode the signed types are formatted exactly as in hex mode, so -5
                    // again becomes "-5".
                    case "18071995-0000-0000-0000-000000000003":
                        sbyte parsedLiteralI1;
                        if (sbyte.TryParse(toConvert.ToString(), out parsedLiteralI1))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralI1, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000002":
                        byte parsedLiteralUI1;
                        if (byte.TryParse(toConvert.ToString(), out parsedLiteralUI1))
                        {
                            // The unsigned cases still call the suffix lookup here, so 255 becomes
                            // "255U".
                            toPreview = string.Format("{0}{1}", parsedLiteralUI1, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000006":
                        Int16 parsedLiteralI2;
                        if (Int16.TryParse(toConvert.ToString(), out parsedLiteralI2))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralI2, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000005":
                        UInt16 parsedLiteralUI2;
                        if (UInt16.TryParse(toConvert.ToString(), out parsedLiteralUI2))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralUI2, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000009":
                        Int32 parsedLiteralI4;
                        if (Int32.TryParse(toConvert.ToString(), out parsedLiteralI4))
                        {
                            if (parsedLiteralI4 != Int32.MinValue)
                            {
                                toPreview = string.Format("{0}{1}", parsedLiteralI4, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                            else // minimum value written as an expression, like the INT_MIN macro
                            {
                                // This is the decimal spelling of the same int-typed minimum
                                // expression.
                                toPreview = string.Format("(-2147483647-1)", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                        }

                        break;
                    case "18071995-0000-0000-0000-000000000008":
                        UInt32 parsedLiteralUI4;
                        if (UInt32.TryParse(toConvert.ToString(), out parsedLiteralUI4))
                        {
                            toPreview = string.Format("{0}{1}", parsedLiteralUI4, GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                        }
                        break;
                    case "18071995-0000-0000-0000-000000000010":
                        bool parsedLiteralBOOL;
                        if (bool.TryParse(toConvert.ToString(), out parsedLiteralBOOL))
                        {
                            if (parsedLiteralBOOL)
                            {
                                toPreview = string.Format("true", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                            else
                            {
                                toPreview = string.Format("false", GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()));
                            }
                        }
                        break;
                    case "18071995-0000-0000-0000-00000000000d":
                        // A boxed float is formatted directly with the invariant culture. Any
                        // other value goes through its string form.
                        if (toConvert is float)
                        {
                            toPreview = ((float)toConvert).ToString(CultureInfo.InvariantCulture);
                        }
                        else
                        {
                            float parsed;

                            // Convert string to floating point number by TwinCAT's runtime culture settings. Other utf-8 decimal separators are
                            // no longer understood by TC3 (thank god :-))
                            float.TryParse(toConvert.ToString(), NumberStyles.Any, CultureInfo.InvariantCulture, out parsed);

                            toPreview = parsed.ToString(CultureInfo.InvariantCulture);
                        }
                        // A dot is added when the text lacks one, so "3" becomes "3.f" while "1.5"
                        // becomes "1.5f".
                        toPreview += toPreview.IndexOf('.') >= 0 ? GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString()) : "." + GetDataTypeSuffix(lutConfig.DataTypeGuid.ToString());
                        break;
                    default:
                        // It's a structure, ...? -> Format as string
                        toPreview = string.Format("{0}", toConvert.ToString().ToLower()); // .ToLower so that booleans show as true/false instead of True/False
                        break;
                }
            }

            return toPreview;
        }

        /// <summary>
        /// Return TC strict datatype
        /// </summary>
        /// <param name="lutConfig"></param>
        /// <returns></returns>
        private static string GetDataTypeString(ProjectLUTConfig lutConfig)
        {
            string ktstring = string.Empty;

            // Maps the type GUID string to the C type name used in the DEF_LUT_TYPE macro. The
            // GUID strings match those in the other two switches.
            switch (lutConfig.DataTypeGuid.ToString())
            {
                case "18071995-0000-0000-0000-000000000003":
                    ktstring = "safeINT8";
                    break;
                case "18071995-0000-0000-0000-000000000002":
                    ktstring = "safeUINT8";
                    break;
                case "18071995-0000-0000-0000-000000000006":
                    ktstring = "safeINT16";
                    break;
                case "18071995-0000-0000-0000-000000000005":
                    ktstring = "safeUINT16";
                    break;
                case "18071995-0000-0000-0000-000000000009":
                    ktstring = "safeINT32";
                    break;
                case "18071995-0000-0000-0000-000000000008":
                    ktstring = "safeUINT32";
                    break;
                case "18071995-0000-0000-0000-000000000010":
                    ktstring = "safeBOOL";
                    break;
                case "18071995-0000-0000-0000-00000000000d":
                    ktstring = "safeFLOAT32";
                    break;
                // An unknown GUID leaves the string empty, so the macro's type argument is written
                // blank.
                default:
                    break;
            }

            return ktstring;
        }
    }
}
