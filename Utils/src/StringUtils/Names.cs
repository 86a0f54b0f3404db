/*
 * Returns the member name from a lambda body such as x => x.Name, giving "Name"; any other kind of
 * body fails the MemberExpression cast.
 */
using System;
using System.Linq.Expressions;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.StringUtils
{
    public static class Names
    {
        public static string GetPropertyName<T, TReturn>(Expression<Func<T, TReturn>> expression)
        {
            var parameter = (MemberExpression)expression.Body;
            return parameter.Member.Name;
        }
    }
}
