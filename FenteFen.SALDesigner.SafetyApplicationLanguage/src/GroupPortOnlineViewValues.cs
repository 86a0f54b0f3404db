using System;
using System.Linq;
using System.Collections.Generic;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Holds the online view values of the group alias ports
    /// </summary>
    public class GroupPortOnlineViewValues : IEquatable<GroupPortOnlineViewValues>
    {
        #region Fields
        /// <summary>
        /// Alias port to online value mapping.
        /// </summary>
        private Dictionary<TwinSAFEGroupAliasPortType, bool?> mOnlineViewValues;
        #endregion

        #region Constructors
        /// <summary>
        /// Constructs a new GroupPortOnlineViewValues instance
        /// </summary>
        public GroupPortOnlineViewValues():this(null)
        {

        }

        /// <summary>
        /// Constructs a new GroupPortOnlineViewValues instance
        /// </summary>
        /// <param name="defaultOnlineValue">Value for all port types by default</param>
        public GroupPortOnlineViewValues(bool? defaultOnlineValue)
        {
            mOnlineViewValues = new Dictionary<TwinSAFEGroupAliasPortType, bool?>();

            // Every member of TwinSAFEGroupAliasPortType gets an entry here, so the indexer throws
            // only for values outside the enum, such as an integer cast to it.
            foreach(TwinSAFEGroupAliasPortType portType in Enum.GetValues(typeof(TwinSAFEGroupAliasPortType)).Cast<TwinSAFEGroupAliasPortType>().Distinct())
            {
                mOnlineViewValues.Add(portType, defaultOnlineValue);
            }
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the online view value for the given port type
        /// </summary>
        /// <param name="portType">Port type to set or get the online value for</param>
        public bool? this[TwinSAFEGroupAliasPortType portType]
        {
            get
            {
                if (!mOnlineViewValues.ContainsKey(portType))
                {
                    throw new KeyNotFoundException();
                }

                return mOnlineViewValues[portType];
            }

            set
            {
                if (!mOnlineViewValues.ContainsKey(portType))
                {
                    throw new KeyNotFoundException();
                }

                mOnlineViewValues[portType] = value;
            }
        }
        #endregion

        #region Methods
        public override bool Equals(object obj)
        {
            // An argument of any other type becomes null through the cast and so compares unequal.
            return Equals(obj as GroupPortOnlineViewValues);
        }

        public override int GetHashCode()
        {
            int result = 0;

            // The hash is built from the stored pairs only, so it agrees with Equals as long as
            // both sides hold the same keys.
            foreach(var pair in mOnlineViewValues)
            {
                int offset = pair.Value.HasValue ? (pair.Value.Value ? 2 : 1) : 0;
                // Each port adds two bits: 0 for unknown, 1 for off, 2 for on, placed at bit (key
                // - 1) * 2 modulo 32. For example, key 3 with value true gives 2 << 4 = 32. Keys
                // 16 apart share the same two bits and cancel through XOR, but equal instances
                // still hash alike.
                offset <<= ((int)pair.Key - 1) * 2 % 32; //-1 to not loose two bits due to overlap
                result ^= offset;
            }

            return result;
        }

        public static bool operator==(GroupPortOnlineViewValues lhs, GroupPortOnlineViewValues rhs)
        {
            // The cast to object keeps this check from calling the overloaded operator again and
            // recursing.
            if(((object)lhs) == null)
            {
                return ((object)rhs) == null;
            }

            return lhs.Equals(rhs);
        }

        public static bool operator!=(GroupPortOnlineViewValues lhs, GroupPortOnlineViewValues rhs)
        {
            return !(lhs == rhs);
        }

        #region IEquatable<GroupPortOnlineViewValues> Members

        /// <summary>
        /// Determines whether the specified System.Object is equal
        /// to the current System.Object.
        /// </summary>
        /// <param name="obj">The System.Object to compare with the current System.Object.</param>
        /// <returns>
        /// true if the specified System.Object is equal to the current
        /// System.Object; otherwise, false.
        /// </returns>
        public bool Equals(GroupPortOnlineViewValues other)
        {
            // The casts to object compare references, so the overloaded == is not called from
            // inside Equals.
            if(((object)other) == null)
            {
                return false;
            }

            if(((object)this) == other)
            {
                return true;
            }

            // Values are compared as bool?, so null matches only null, and unknown differs from
            // both off and on.
            foreach(TwinSAFEGroupAliasPortType portType in Enum.GetValues(typeof(TwinSAFEGroupAliasPortType)).Cast<TwinSAFEGroupAliasPortType>())
            {
                if(mOnlineViewValues.ContainsKey(portType) && other.mOnlineViewValues.ContainsKey(portType))
                {
                    if(mOnlineViewValues[portType] != other.mOnlineViewValues[portType])
                    {
                        return false;
                    }
                }
                else if(mOnlineViewValues.ContainsKey(portType) != other.mOnlineViewValues.ContainsKey(portType))
                {
                    return false;
                }
            }

            return true;
        }

        #endregion
        #endregion
    }
}
