/*
 * Decides whether two usage target specifiers address the same target, and picks which usage
 * collection of a variable a specifier belongs to. Three typed comparers match on the direction
 * flag plus the identifying fields of their kind. The general comparer looks at the runtime
 * interface and hands off to the matching typed comparer through the shared static instances in
 * UsageTargetSpecifierHelper. Its SpecifiesSameTarget overloads are thin wrappers over those same
 * instances.
 */
namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Variables
{
    using System;
    using System.Collections.Generic;

    public class FbPortSpecifierSpecifiesSameTargetComparer : IEqualityComparer<IFbPortSpecifier>
    {
        public bool Equals(IFbPortSpecifier x, IFbPortSpecifier y)
        {
            // Two nulls count as the same target, and exactly one null never matches, so the
            // member access below only runs on non-null values.
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null && y != null ||
                x != null && y == null)
            {
                return false;
            }

            // A port read from and a port written to are different targets even with the same
            // FbPortId, so the direction flag must match too.
            return x.TargetAssignsValueToVariable == y.TargetAssignsValueToVariable &&
                   x.FbPortId == y.FbPortId;
        }

        public int GetHashCode(IFbPortSpecifier obj)
        {
            var result = 0;

            if (obj != null)
            {
                // The hash mixes the same two fields that Equals compares. Equal specifiers
                // therefore get equal hashes, and a null gets 0.
                result = obj.TargetAssignsValueToVariable.GetHashCode() ^
                         obj.FbPortId.GetHashCode();
            }

            return result;
        }
    }

    public class GroupPortSpecifierSpecifiesSameTargetComparer : IEqualityComparer<IGroupPortSpecifier>
    {
        public bool Equals(IGroupPortSpecifier x, IGroupPortSpecifier y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null && y != null ||
                x != null && y == null)
            {
                return false;
            }

            // This has the same shape as the FB port rule: the direction flag and GroupPortId must
            // both match.
            return x.TargetAssignsValueToVariable == y.TargetAssignsValueToVariable &&
                   x.GroupPortId == y.GroupPortId;
        }

        public int GetHashCode(IGroupPortSpecifier obj)
        {
            var result = 0;

            if (obj != null)
            {
                result = obj.TargetAssignsValueToVariable.GetHashCode() ^
                         obj.GroupPortId.GetHashCode();
            }

            return result;
        }
    }

    public class AliasDeviceIoSpecifierSpecifiesSameTargetComparer : IEqualityComparer<IAliasDeviceIoSpecifier>
    {
        public bool Equals(IAliasDeviceIoSpecifier x, IAliasDeviceIoSpecifier y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null && y != null ||
                x != null && y == null)
            {
                return false;
            }

            // A FunctionId of 0 on either side matches any function. For example, SdsId 5, channel
            // 2, function 0 equals SdsId 5, channel 2, function 7, as long as the direction flag
            // is the same.
            return x.TargetAssignsValueToVariable == y.TargetAssignsValueToVariable &&
                   x.SdsId == y.SdsId &&
                   x.ChannelId == y.ChannelId &&
                   (x.FunctionId == y.FunctionId || x.FunctionId == 0 || y.FunctionId == 0);
        }

        public int GetHashCode(IAliasDeviceIoSpecifier obj)
        {
            var result = 0;

            if (obj != null)
            {
                // FunctionId is left out of the hash because 0 acts as a wildcard in Equals.
                // Hashing it would give different hashes to specifiers that Equals treats as
                // equal. Shifting ChannelId by 16 keeps it from cancelling SdsId in the XOR. For
                // example, with the flag true, SdsId 3 and channel 1 give 1 ^ 3 ^ 65536 = 65538.
                // High channel bits are dropped by the shift without any error.
                result = obj.TargetAssignsValueToVariable.GetHashCode() ^
                         obj.SdsId.GetHashCode() ^
                         (obj.ChannelId << 16).GetHashCode();
            }

            return result;
        }
    }

    public class UsageTargetSpecifierSpecifiesSameTargetComparer : IEqualityComparer<IUsageTargetSpecifier>
    {
        public bool Equals(IUsageTargetSpecifier x, IUsageTargetSpecifier y)
        {
            if (x == null && y == null)
            {
                return true;
            }

            if (x == null && y != null ||
                x != null && y == null)
            {
                return false;
            }

            // The kinds are checked in a fixed order: FB port, then group port, then alias device.
            // An object that implements several of these interfaces is compared by the first kind
            // that fits.
            if (x is IFbPortSpecifier && y is IFbPortSpecifier)
            {
                return UsageTargetSpecifierHelper.SpecifiesSameTarget(x as IFbPortSpecifier, y as IFbPortSpecifier);
            }

            if (x is IGroupPortSpecifier && y is IGroupPortSpecifier)
            {
                return UsageTargetSpecifierHelper.SpecifiesSameTarget(x as IGroupPortSpecifier, y as IGroupPortSpecifier);
            }

            if (x is IAliasDeviceIoSpecifier && y is IAliasDeviceIoSpecifier)
            {
                return UsageTargetSpecifierHelper.SpecifiesSameTarget(x as IAliasDeviceIoSpecifier, y as IAliasDeviceIoSpecifier);
            }

            // Specifiers of different kinds, or of no known kind, fall back to reference equality
            // of the interface values.
            return x == y;
        }

        public int GetHashCode(IUsageTargetSpecifier obj)
        {
            if (obj == null)
            {
                return 0;
            }

            // The hash dispatch uses the same order as Equals, so both sides choose the same typed
            // rule for a given object.
            if (obj is IFbPortSpecifier)
            {
                return UsageTargetSpecifierHelper.FbPortSpecifierSpecifiesSameTargetComparer.GetHashCode(obj as IFbPortSpecifier);
            }

            if (obj is IGroupPortSpecifier)
            {
                return UsageTargetSpecifierHelper.GroupPortSpecifierSpecifiesSameTargetComparer.GetHashCode(obj as IGroupPortSpecifier);
            }

            if (obj is IAliasDeviceIoSpecifier)
            {
                return UsageTargetSpecifierHelper.AliasDeviceIoSpecifierSpecifiesSameTargetComparer.GetHashCode(obj as IAliasDeviceIoSpecifier);
            }

            return obj.GetHashCode();
        }
    }

    public static class UsageTargetSpecifierHelper
    {
        /// <summary>
        /// Two IUsageTargetSpecifier.TargetAssignsValueToVariable are meant to be true and false
        /// because the variable container can contain variables which receive values or generate values.
        /// Depending on the Value of the UsageTargetSpecifier it tells which group of variable usages to look into.
        /// </summary>
        /// <param name="variable">The variable.</param>
        /// <param name="usageTargetSpecifier">The usage target specifier. value that are deposited until variables can not decide whether they generate or receive values</param>
        /// <returns>
        /// the targeted VariableUsages. If the UsageTargetSpecifier is <c>null</c> null, too.
        /// </returns>
        public static IVariableUsages GetTargetedUsages(this IVariable variable, IUsageTargetSpecifier usageTargetSpecifier)
        {
            IVariableUsages result = null;

            if (usageTargetSpecifier != null)
            {
                // A specifier that assigns a value to the variable belongs in SourceUsages, and
                // any other specifier belongs in TargetUsages. If the specifier is non-null but
                // variable is null, reading its properties throws NullReferenceException.
                result = usageTargetSpecifier.TargetAssignsValueToVariable ? variable.SourceUsages : variable.TargetUsages;
            }

            return result;
        }

        /// <summary>
        /// These are single shared instances that keep no state. Both the wrapper methods and the
        /// general comparer use them.
        /// </summary>
        public static readonly IEqualityComparer<IFbPortSpecifier> FbPortSpecifierSpecifiesSameTargetComparer = new FbPortSpecifierSpecifiesSameTargetComparer();
        public static readonly IEqualityComparer<IGroupPortSpecifier> GroupPortSpecifierSpecifiesSameTargetComparer = new GroupPortSpecifierSpecifiesSameTargetComparer();
        public static readonly IEqualityComparer<IAliasDeviceIoSpecifier> AliasDeviceIoSpecifierSpecifiesSameTargetComparer = new AliasDeviceIoSpecifierSpecifiesSameTargetComparer();

        public static bool SpecifiesSameTarget(IFbPortSpecifier a, IFbPortSpecifier b)
        {
            return FbPortSpecifierSpecifiesSameTargetComparer.Equals(a, b);
        }

        public static bool SpecifiesSameTarget(IGroupPortSpecifier a, IGroupPortSpecifier b)
        {
            return GroupPortSpecifierSpecifiesSameTargetComparer.Equals(a, b);
        }

        public static bool SpecifiesSameTarget(IAliasDeviceIoSpecifier a, IAliasDeviceIoSpecifier b)
        {
            return AliasDeviceIoSpecifierSpecifiesSameTargetComparer.Equals(a, b);
        }
    }
}
