/*
 * Holds per-module state for the coded safety transformation and computes a flat byte layout of
 * the module's safe variables. Variable, struct and array descriptions are kept in three
 * dictionaries. ComputeVariableOffsets orders the variables and passes each one to
 * ComputeTypeOffsetsRecursive, which expands structs and arrays down to primitive types sized by
 * primitiveTypeSizes and returns one entry per primitive with its path, offset and size. The
 * constructor registers the built-in function names, which also become forbidden identifiers and
 * type names. Instance creates a shared object lazily, Clear resets per-module data, and Clone
 * copies the layout dictionaries while sharing lists and flags with the source.
 */
using System;
using System.Linq;
using System.Collections.Generic;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.SafetyTransformation
{
    public class CodingTransformationObject : TransformationObjectBase, ICloneable
    {
        /// <summary>
        /// Byte sizes of the primitive types; each plain name and its "safe" prefixed variant have
        /// the same size. A type counts as primitive only if its exact name is a key here. Lookups
        /// use the default case-sensitive comparer, so "Bool" would fall through to the struct and
        /// array tables.
        /// </summary>
        public static Dictionary<string, int> primitiveTypeSizes = new Dictionary<string, int>()
        {
            {"BOOL", 1},
            {"safeBOOL", 1},
            {"INT8", 1},
            {"safeINT8", 1},
            {"UINT8", 1},
            {"safeUINT8", 1},
            {"INT16", 2},
            {"safeINT16", 2},
            {"UINT16", 2},
            {"safeUINT16", 2},
            {"INT32", 4},
            {"safeINT32", 4},
            {"UINT32", 4},
            {"safeUINT32", 4},
            {"INT", 2},
            {"safeINT", 2},
            {"UINT", 2},
            {"safeUINT", 2},
            {"DINT", 4},
            {"safeDINT", 4},
            {"UDINT", 4},
            {"safeUDINT", 4},
            {"FLOAT32", 4},
            {"safeFLOAT32", 4},
            {"REAL", 4},
            {"safeREAL", 4},
            {"FLOAT64", 8},
            {"safeFLOAT64", 8},
            {"LREAL", 8},
            {"safeLREAL", 8},
        };

        /// <summary>
        /// Option switches for the transformation, held in mUserFlags; the constructor below turns
        /// all five off.
        /// </summary>
        public class UserFlags
        {
            public bool EnableLambdas;
            public bool CodedDebugTrace;
            public bool CodedRTMEventLog;
            public bool AllowRedundantTypecasts;
            public bool UseNewUint32Implementation;

            public UserFlags()
            {
                EnableLambdas = false;
                CodedDebugTrace = false;
                CodedRTMEventLog = false;
                AllowRedundantTypecasts = false;
                UseNewUint32Implementation = false;
            }
        }

        public string mModuleName;
        public System.Diagnostics.Process MSBuildProc = null;
        public string PlatformToolsetSelected = null;
        /// <summary>
        /// Backing field for the mCounters property.
        /// </summary>
        Dictionary<string, int> pCounters;
        /// <summary>
        /// Clone passes this same array to the copy rather than duplicating it.
        /// </summary>
        public byte[] mDllSha256Checksum = null;
        /// <summary>
        /// Item2 is read only as a sort key by ComputeVariableOffsets; the offsets that method
        /// returns are recomputed from zero.
        /// </summary>
        public Dictionary<string, Tuple<string, int>> mModuleVariables;     // Dictionary that stores all safe module variables with ther respective types and run-time allocated memory offset used for State Variables access
        /// <summary>
        /// Each member tuple is (member name, member type name), in the order
        /// ComputeTypeOffsetsRecursive lays the members out.
        /// </summary>
        public Dictionary<string, List<Tuple<string, string>>> mModuleUserStructs; // Dictionary that stores all safe user structs with their member variables
        /// <summary>
        /// Item1 is the element type; a dimension of 1 means that level is skipped when element
        /// paths are built.
        /// </summary>
        public Dictionary<string, Tuple<string, int, int, int>> mModuleUserArrays; // Dictionary that stores all safe user arrays with ther respective types, [dim1} and [dim2] and [dim3]

        public System.Xml.Linq.XDocument currModuleDatabaseRef;             // Reference to latest loaded ModulDataBase
        /// <summary>
        /// The constructor sets this to true, so a clone also starts with true whatever the source
        /// held.
        /// </summary>
        public bool mUpdateModuleDatabase;
        public UserFlags mUserFlags;
        /// <summary>
        /// Clear empties this set, and Clone hands the same set to the copy.
        /// </summary>
        public HashSet<int> mFilteredWarnings = new HashSet<int>();

        /// <summary>
        /// Created on first read of Instance.
        /// </summary>
        private static CodingTransformationObject instance;

        /// <summary>
        /// Appends one (type, path, offset, size) entry per primitive reached from type and returns
        /// the offset just past the last one, which callers pass into the next call. Structs and
        /// arrays recurse with alignment 1, so the alignment argument affects only a primitive
        /// passed in directly. A name found in none of the tables throws. A name that is both
        /// primitive and a struct or array resolves as primitive, because that table is checked
        /// first.
        /// </summary>
        public int ComputeTypeOffsetsRecursive(string type, string varpath, int offset, List<Tuple<string, string, int, int>> OffsetItems, int alignment = 1)
        {
            if (primitiveTypeSizes.ContainsKey(type))
            {
                int type_size = (int)(primitiveTypeSizes[type]);
                OffsetItems.Add(new Tuple<string, string, int, int>(
                        type,
                        varpath,
                        offset,
                        type_size));
                // The entry is recorded at the incoming offset, and only the step to the next
                // offset depends on alignment. With alignment 1 the step is always the size. Size
                // 2 with alignment 4: 2 % 4 = 2, so the step is (2 / 4 + 1) * 2 = 2. Size 8 with
                // alignment 4: 8 % 4 = 0, so the step is 8.
                offset += ((type_size % alignment > 0) ? ((type_size / alignment + 1) * type_size) : type_size);
            }
            else if (this.mModuleUserStructs.ContainsKey(type))
            {
                foreach (var member in this.mModuleUserStructs[type])
                {
                    // Member paths are joined with a dot, so member speed of variable v becomes
                    // "v.speed". Each member starts where the previous one ended, with no padding
                    // between them.
                    offset = ComputeTypeOffsetsRecursive(member.Item2, varpath + "." + member.Item1, offset, OffsetItems, 1);
                }
            }
            else if (this.mModuleUserArrays.ContainsKey(type))
            {
                var arr = this.mModuleUserArrays[type];
                int dim1 = arr.Item2;
                int dim2 = arr.Item3;
                int dim3 = arr.Item4;

                // A dim1 of 0 or less adds no entries and returns the offset unchanged.
                for (int i = 0; i < dim1; i++)
                {
                    // The second level is used only when dim2 or dim3 is greater than 1, and dim3
                    // is looked at only inside it. For example dim1=2, dim2=3, dim3=1 gives six
                    // paths, "v.[0][0]" to "v.[1][2]", and dim1=2, dim2=1, dim3=5 gives ten,
                    // "v.[0][0][0]" to "v.[1][0][4]".
                    if (dim2 > 1 || dim3 > 1)
                    {
                        for (int j = 0; j < dim2; j++)
                        {
                            if (dim3 > 1)
                            {
                                for (int k = 0; k < dim3; k++)
                                {
                                    offset = ComputeTypeOffsetsRecursive(arr.Item1, varpath + "." + String.Format("[{0}][{1}][{2}]", i, j, k), offset, OffsetItems, 1);
                                }
                            }
                            else
                            {
                                offset = ComputeTypeOffsetsRecursive(arr.Item1, varpath + "." + String.Format("[{0}][{1}]", i, j), offset, OffsetItems, 1);
                            }
                        }
                    }
                    else
                    {
                        // One-dimensional case: dim1=3, dim2=1, dim3=1 gives "v.[0]", "v.[1]" and
                        // "v.[2]", each element placed right after the previous one.
                        offset = ComputeTypeOffsetsRecursive(arr.Item1, varpath + "." + String.Format("[{0}]", i), offset, OffsetItems, 1);
                    }
                }
            }
            else
            {
                // Unknown element or member types also end here, so one bad nested type name
                // aborts the whole layout.
                throw new Exception("Cannot compute variable offsets due to unkown module variable type!");
            }
            return offset;
        }

        /// <summary>
        /// Lays out every module variable one after another from offset 0, in ascending order of
        /// the stored offset, and returns the flat entry list; an empty variable table gives an
        /// empty list. OrderBy is stable, so variables with equal stored offsets keep dictionary
        /// enumeration order. For example, a BOOL stored at 10 and an INT16 stored at 2 come out as
        /// the INT16 at 0 and the BOOL at 2.
        /// </summary>
        public List<Tuple<string, string, int, int>> ComputeVariableOffsets(int alignment = 1)    // default alignment 1 for backwards compatibility
        {
            List<Tuple<string, string, int, int>> retVal = new List<Tuple<string, string, int, int>>();
            int offset = 0;
            foreach (KeyValuePair<string, Tuple<string, int>> variable in mModuleVariables.OrderBy(kvp => kvp.Value.Item2))
            {
                // The offset returned for one variable becomes the start of the next.
                offset = ComputeTypeOffsetsRecursive(variable.Value.Item1, variable.Key, offset, retVal, alignment);
            }

            return retVal;
        }

        /// <summary>
        /// Per-name integer counters; Clear empties them, and Clone copies the entries into a new
        /// dictionary.
        /// </summary>
        public Dictionary<string, int> mCounters
        {
            get => this.pCounters;
            set => this.pCounters = value;
        }

        /// <summary>
        /// Sets up empty tables and default flags, then registers the built-in function names.
        /// </summary>
        public CodingTransformationObject()
        {
            mUpdateModuleDatabase = true;
            mCounters = new Dictionary<string, int>();
            this.mModuleVariables = new Dictionary<string, Tuple<string, int>>();
            this.mModuleUserStructs = new Dictionary<string, List<Tuple<string, string>>>();
            this.mModuleUserArrays = new Dictionary<string, Tuple<string, int, int, int>>();
            this.mUserFlags = new UserFlags();

            // init pure functions
            this.mGlobalPureFunctions.Add("SafeIncrement");
            this.mGlobalPureFunctions.Add("SafeDecrement");
            this.mGlobalPureFunctions.Add("BRANCH_TRACE");
            this.mGlobalPureFunctions.Add("DEBUG_TRACE");
            this.mGlobalPureFunctions.Add("FAILSAFE_ASSERT");
            this.mGlobalPureFunctions.Add("DEBUG_ASSERT");

            // Built-in TwinSafe functions
            this.mGlobalPureFunctions.Add("SHLU8");
            this.mGlobalPureFunctions.Add("SHLU16");
            this.mGlobalPureFunctions.Add("SHLU32");
            this.mGlobalPureFunctions.Add("SHRU8");
            this.mGlobalPureFunctions.Add("SHRU16");
            this.mGlobalPureFunctions.Add("SHRU32");
            this.mGlobalPureFunctions.Add("ABSI8");
            this.mGlobalPureFunctions.Add("ABSI16");
            this.mGlobalPureFunctions.Add("ABSI32");
            this.mGlobalPureFunctions.Add("NEGI8");
            this.mGlobalPureFunctions.Add("NEGI16");
            this.mGlobalPureFunctions.Add("NEGI32");
            this.mGlobalPureFunctions.Add("ADDI32");
            this.mGlobalPureFunctions.Add("SUBI32");
            this.mGlobalPureFunctions.Add("MULI32");
            this.mGlobalPureFunctions.Add("MULU16");
            this.mGlobalPureFunctions.Add("DIVI8");
            this.mGlobalPureFunctions.Add("DIVI16");
            this.mGlobalPureFunctions.Add("DIVI32");
            this.mGlobalPureFunctions.Add("MODI8");
            this.mGlobalPureFunctions.Add("MODI16");
            this.mGlobalPureFunctions.Add("MODI32");
            this.mGlobalPureFunctions.Add("DIVU8");
            this.mGlobalPureFunctions.Add("DIVU16");
            this.mGlobalPureFunctions.Add("DIVU32");
            this.mGlobalPureFunctions.Add("MODU8");
            this.mGlobalPureFunctions.Add("MODU16");
            this.mGlobalPureFunctions.Add("MODU32");
            this.mGlobalPureFunctions.Add("AND");
            this.mGlobalPureFunctions.Add("AND3");
            this.mGlobalPureFunctions.Add("AND4");
            this.mGlobalPureFunctions.Add("OR");
            this.mGlobalPureFunctions.Add("OR3");
            this.mGlobalPureFunctions.Add("OR4");
            this.mGlobalPureFunctions.Add("BTOI8");
            this.mGlobalPureFunctions.Add("BTOU8");
            this.mGlobalPureFunctions.Add("BTOI16");
            this.mGlobalPureFunctions.Add("BTOU16");
            this.mGlobalPureFunctions.Add("BTOI32");
            this.mGlobalPureFunctions.Add("BTOU32");
            this.mGlobalPureFunctions.Add("I8TOU8");
            this.mGlobalPureFunctions.Add("I8TOU16");
            this.mGlobalPureFunctions.Add("I8TOU32");
            this.mGlobalPureFunctions.Add("U8TOI8");
            this.mGlobalPureFunctions.Add("I16TOI8");
            this.mGlobalPureFunctions.Add("I16TOU8");
            this.mGlobalPureFunctions.Add("I16TOU16");
            this.mGlobalPureFunctions.Add("I16TOU32");
            this.mGlobalPureFunctions.Add("U16TOI8");
            this.mGlobalPureFunctions.Add("U16TOU8");
            this.mGlobalPureFunctions.Add("U16TOI16");
            this.mGlobalPureFunctions.Add("U32TOI8");
            this.mGlobalPureFunctions.Add("U32TOU8");
            this.mGlobalPureFunctions.Add("U32TOI16");
            this.mGlobalPureFunctions.Add("U32TOU16");
            this.mGlobalPureFunctions.Add("U32TOI32");
            this.mGlobalPureFunctions.Add("I32TOI8");
            this.mGlobalPureFunctions.Add("I32TOU8");
            this.mGlobalPureFunctions.Add("I32TOI16");
            this.mGlobalPureFunctions.Add("I32TOU16");
            this.mGlobalPureFunctions.Add("I32TOU32");
            this.mGlobalPureFunctions.Add("GetSafetyPlcMajorVersionU32");
            this.mGlobalPureFunctions.Add("GetSafetyPlcMinorVersionU32");
            this.mGlobalPureFunctions.Add("GetTwinCatReleaseVersionU32");
            this.mGlobalPureFunctions.Add("GetSafeHelperCoreLibVersionU32");

            // Built-in TwinSafe float functions
            this.mGlobalPureFunctions.Add("HEXTOF32");
            this.mGlobalPureFunctions.Add("F32TOHEX");
            this.mGlobalPureFunctions.Add("I32TOF32");
            this.mGlobalPureFunctions.Add("U32TOF32");
            this.mGlobalPureFunctions.Add("F32TOI32");
            this.mGlobalPureFunctions.Add("F32TOU32");
            this.mGlobalPureFunctions.Add("ROUNDF32");
            this.mGlobalPureFunctions.Add("FLOORF32");
            this.mGlobalPureFunctions.Add("CEILF32");
            this.mGlobalPureFunctions.Add("TRUNCF32");
            this.mGlobalPureFunctions.Add("NEARBYINTF32");
            this.mGlobalPureFunctions.Add("ISNANF32");
            this.mGlobalPureFunctions.Add("ISINFINITEF32");
            this.mGlobalPureFunctions.Add("ISFINITEF32");
            this.mGlobalPureFunctions.Add("ISNORMALF32");
            this.mGlobalPureFunctions.Add("ISSUBNORMALF32");
            this.mGlobalPureFunctions.Add("ISSIGNMINUSF32");
            this.mGlobalPureFunctions.Add("ISZEROF32");
            this.mGlobalPureFunctions.Add("CLASSF32");
            this.mGlobalPureFunctions.Add("CEQF32");
            this.mGlobalPureFunctions.Add("CNEF32");
            this.mGlobalPureFunctions.Add("CGTF32");
            this.mGlobalPureFunctions.Add("CLTF32");
            this.mGlobalPureFunctions.Add("CGEF32");
            this.mGlobalPureFunctions.Add("CLEF32");
            this.mGlobalPureFunctions.Add("ADDF32");
            this.mGlobalPureFunctions.Add("SUBF32");
            this.mGlobalPureFunctions.Add("MULF32");
            this.mGlobalPureFunctions.Add("DIVF32");
            this.mGlobalPureFunctions.Add("FMAF32");
            this.mGlobalPureFunctions.Add("SQRTF32");
            this.mGlobalPureFunctions.Add("REMF32");
            this.mGlobalPureFunctions.Add("MAXF32");
            this.mGlobalPureFunctions.Add("MINF32");
            this.mGlobalPureFunctions.Add("MAXABSF32");
            this.mGlobalPureFunctions.Add("MINABSF32");
            this.mGlobalPureFunctions.Add("NEGF32");
            this.mGlobalPureFunctions.Add("ABSF32");
            this.mGlobalPureFunctions.Add("COPYSIGNF32");
            this.mGlobalPureFunctions.Add("SCALBNF32");
            this.mGlobalPureFunctions.Add("ILOGBF32");
            this.mGlobalPureFunctions.Add("GetSafeHelperFloatLibConfU32");
            this.mGlobalPureFunctions.Add("GetSafeHelperFloatLibVersionU32");

            // Built-in TwinSafe Cephes Single For Internal Use
            this.mGlobalPureFunctions.Add("LOGF32");
            this.mGlobalPureFunctions.Add("SINF32");
            this.mGlobalPureFunctions.Add("COSF32");
            this.mGlobalPureFunctions.Add("TANF32");
            this.mGlobalPureFunctions.Add("GetSafeHelperCephesSingleLibVersionU32");

            // Built-in TwinSafe Array functions
            this.mGlobalPureFunctions.Add("COUNTI32");
            this.mGlobalPureFunctions.Add("DIM1I32");
            this.mGlobalPureFunctions.Add("DIM2I32");
            this.mGlobalPureFunctions.Add("DIM3I32");

            // These copies are taken after every built-in name has been added, so names added to
            // mGlobalPureFunctions later do not reach the forbidden lists.
            this.mForbiddenIdentifiers.AddRange(this.mGlobalPureFunctions);
            this.mForbiddenTypenames.AddRange(this.mGlobalPureFunctions);

            this.mForbiddenTypenames.Add("CSafeUserApplication");
            this.mForbiddenTypenames.Add("_StarndardInputs");
            this.mForbiddenTypenames.Add("_StarndardOutputs");
            this.mForbiddenTypenames.Add("_SafetyInputs");
            this.mForbiddenTypenames.Add("_SafetyOutputs");
            this.mForbiddenTypenames.Add("_ErrorAcknowledgement");
            this.mForbiddenTypenames.Add("_TSGData");
            // mPureFunctions starts as the global names, and Clear restores it to exactly this
            // set.
            this.mPureFunctions.AddRange(this.mGlobalPureFunctions);

        }

        /// <summary>
        /// Creates the shared object on first access and returns that same object afterwards.
        /// Objects made by Clone are separate and are never stored here.
        /// </summary>
        public static CodingTransformationObject Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new CodingTransformationObject();
                }
                return instance;
            }
        }

        /// <summary>
        /// Resets base data, then empties counters, variables and filtered warnings and refills
        /// mPureFunctions from the global list. The struct and array tables, user flags and
        /// checksum are kept. A clone shares mPureFunctions and mFilteredWarnings with its source,
        /// so clearing one also changes the other.
        /// </summary>
        public override void Clear()
        {
            base.Clear();
            this.mCounters.Clear();
            this.mModuleVariables.Clear();
            this.mPureFunctions.Clear();
            this.mPureFunctions.AddRange(this.mGlobalPureFunctions);
            mFilteredWarnings.Clear();
        }

        public override object Clone()
        {
            // The constructor fills built-in lists for the new object, but they are replaced below
            // by the source's own lists.
            CodingTransformationObject result = new CodingTransformationObject();
            result.mModuleVariables = new Dictionary<string, Tuple<string, int>>();
            foreach (var key in this.mModuleVariables.Keys)
            {
                // A new tuple holding the same type name and offset.
                Tuple<string, int> t = new Tuple<string, int>(this.mModuleVariables[key].Item1, this.mModuleVariables[key].Item2);
                result.mModuleVariables.Add(key, t);
            }
            result.mModuleUserStructs = new Dictionary<string, List<Tuple<string, string>>>();
            foreach (var key in this.mModuleUserStructs.Keys)
            {
                List<Tuple<string, string>> l = new List<Tuple<string, string>>();
                foreach (Tuple<string, string> t in this.mModuleUserStructs[key])
                {
                    Tuple<string, string> tuple = new Tuple<string, string>(t.Item1, t.Item2);
                    l.Add(tuple);
                }
                result.mModuleUserStructs.Add(key, l);
            }
            result.mModuleUserArrays = new Dictionary<string, Tuple<string, int, int, int>>();
            foreach (var key in this.mModuleUserArrays.Keys)
            {
                Tuple<string, int, int, int> t = new Tuple<string, int, int, int>(
                    this.mModuleUserArrays[key].Item1,
                    this.mModuleUserArrays[key].Item2,
                    this.mModuleUserArrays[key].Item3,
                    this.mModuleUserArrays[key].Item4);
                result.mModuleUserArrays.Add(key, t);
            }
            // Counter values are ints, so copying each entry gives the clone fully independent
            // counters.
            result.mCounters = new Dictionary<string, int>();
            foreach (var key in this.mCounters.Keys)
            {
                result.mCounters.Add(key, this.mCounters[key]);
            }
            // From here on values are assigned as they are: both objects use the same flags object
            // and warning set, and the function lists, forbidden-name lists, reports and checksum
            // are handed over unchanged. mModuleName, MSBuildProc, PlatformToolsetSelected and
            // currModuleDatabaseRef are not carried over, so they stay at their defaults.
            result.mUserFlags = this.mUserFlags;
            result.mFilteredWarnings = this.mFilteredWarnings;
            result.mGlobalPureFunctions = this.mGlobalPureFunctions;
            result.mPureFunctions = this.mPureFunctions;
            result.mForbiddenIdentifiers = this.mForbiddenIdentifiers;
            result.mForbiddenTypenames = this.mForbiddenTypenames;
            result.mUserReport = this.mUserReport;
            result.mInternalReport = this.mInternalReport;
            result.mDllSha256Checksum = this.mDllSha256Checksum;
            return result;
        }
    }
}
