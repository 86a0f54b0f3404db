/*
 * Resolves the effective access, category, PDO mapping, safety mapping and SDO access settings of
 * one object-dictionary entry from object-level and sub-item flags. A shared generic helper
 * applies one lookup rule to most settings through delegates that test, read and store each value,
 * and a Specified property records whether the value came from the flags or from a default.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.EsiParser
{
	public class Flags
	{
		#region Properties

		public Boolean AccessSpecified { get; private set; }
		public AccessEnum Access { get; private set; }
		public AccessRestrictionsEnum AccessReadRestrictions { get; private set; }
		public AccessRestrictionsEnum AccessWriteRestrictions { get; private set; }
		/// <summary>
		/// True when Access has no bits outside those of ro, which includes a zero value.
		/// </summary>
		public Boolean AccessIsReadOnly { get { return (Access & AccessEnum.ro) == Access; } }

		public Boolean CategorySpecified { get; private set; }
		public CategoryEnum Category { get; private set; }

		public Boolean PdoMappingSpecified { get; private set; }
		public PdoMappingEnum PdoMapping { get; private set; }

        public Boolean SafetyMappingSpecified { get; private set; }
        public SafetyMappingEnum SafetyMapping { get; private set; }

		public Boolean SdoAccessSpecified { get; private set; }
		public SdoAccessEnum SdoAccess { get; private set; }

		#endregion
		#region Construction

		internal Flags(Base.Flags objectFlags, Base.Flags subItemFlags, Boolean isArrayOrRecord)
		{
			EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.AccessSpecified,
				flags => (AccessEnum)flags.Access,
				(isSpecified, val) =>
				{
					AccessSpecified = isSpecified;
					Access = val;
				},
				AccessEnum.ro,
				AccessEnum.ro);

			// The read and write restrictions are gated by AccessSpecified rather than flags of
			// their own, so they fall back to None whenever Access is unspecified; their Specified
			// result is discarded.
			EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.AccessSpecified,
				flags => (AccessRestrictionsEnum)flags.AccessReadRestrictions,
				(isSpecified, val) =>
				{
					AccessReadRestrictions = val;
				},
				AccessRestrictionsEnum.None,
				AccessRestrictionsEnum.None);

			EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.AccessSpecified,
				flags => (AccessRestrictionsEnum)flags.AccessWriteRestrictions,
				(isSpecified, val) =>
				{
					AccessWriteRestrictions = val;
				},
				AccessRestrictionsEnum.None,
				AccessRestrictionsEnum.None);

			EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.CategorySpecified,
				flags => (CategoryEnum)flags.Category,
				(isSpecified, val) =>
				{
					CategorySpecified = isSpecified;
					Category = val;
				},
				CategoryEnum.o,
				CategoryEnum.o);

			this.EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.PdoMappingSpecified,
				flags => (PdoMappingEnum)flags.PdoMapping,
				(isSpecified, val) =>
				{
					PdoMappingSpecified = isSpecified;
					PdoMapping = val;
				},
				PdoMappingEnum.None,
				PdoMappingEnum.None);

			this.EvaluateFlag(
				objectFlags,
				subItemFlags,
				isArrayOrRecord,
				flags => flags.SafetyMappingSpecified,
				flags => (SafetyMappingEnum)flags.SafetyMapping,
				(isSpecified, val) =>
				{
					SafetyMappingSpecified = isSpecified;
					SafetyMapping = val;
				},
				SafetyMappingEnum.None,
				SafetyMappingEnum.None);

			// SDO access is read from the object flags only, regardless of isArrayOrRecord; the
			// conditional keeps a null objectFlags from being dereferenced, and the next line
			// reads it only when SdoAccessSpecified is true.
			SdoAccessSpecified = objectFlags != null ? objectFlags.SdoAccessSpecified : false;
			SdoAccess = SdoAccessSpecified ? (SdoAccessEnum)objectFlags.SdoAccess : SdoAccessEnum.Default;
		}

		private void EvaluateFlag<T>(Base.Flags objectFlags, Base.Flags subItemFlags, bool isArrayOrRecord, Predicate<Base.Flags> isSpecified, Func<Base.Flags, T> getValue, Action<bool, T> setValue, T objectDefaultValue, T subItemDefaultValue)
		{
			// For an array or record with sub-item flags, those flags alone decide, and an
			// unspecified value falls back to the sub-item default, not to the object flags.
			// Example: a record sub-item whose flags omit Category gets CategoryEnum.o even when
			// the object flags set a category.
			if (isArrayOrRecord && subItemFlags != null)
			{
				if (isSpecified(subItemFlags))
				{
					setValue(true, getValue(subItemFlags));
				}
				else
				{
					setValue(false, subItemDefaultValue);
				}
			}
			else
			{
				// Plain objects, or sub-items without their own flags, use the object flags; a
				// null objectFlags yields the object default.
				if (objectFlags != null && isSpecified(objectFlags))
				{
					setValue(true, getValue(objectFlags));
				}
				else
				{
					setValue(false, objectDefaultValue);
				}
			}
		}
		#endregion
	}
}
