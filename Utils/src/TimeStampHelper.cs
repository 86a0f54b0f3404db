using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities
{
    /// <summary>
    /// Contains important DateTime values.
    /// </summary>
    public static class TimeStampHelper
    {
        /// <summary>
        /// 1970-01-01 00:00:00 in UTC
        /// </summary>
        public static readonly DateTime Epoch = new DateTime(year: 1970, month: 1, day: 1, hour: 0, minute: 0, second: 0, kind: DateTimeKind.Utc);
        
        /// <summary>
        /// 2000-01-01 00:00:00 in UTC
        /// </summary>
        public static readonly DateTime ECatDistributedClocks = new DateTime(year: 2000, month: 1, day: 1, hour: 0, minute: 0, second: 0, kind: DateTimeKind.Utc);

        /// <summary>
        /// TicksPerMillisecond is 10000, so each tick is 100 ns.
        /// </summary>
        private static readonly double NanosecondsPerTick = (double)1e6 / TimeSpan.TicksPerMillisecond;

        /// <summary>
        /// Returns the DateTime matching the given seconds since timestamp an Epoch.
        /// </summary>
        /// <param name="secondsSinceEpoch"></param>
        /// <returns></returns>
        public static DateTime FromEpochTimeSeconds(long secondsSinceEpoch)
        {
            // A DateTime of kind Utc is returned; local time is not applied.
            return Epoch.AddSeconds(secondsSinceEpoch);
        }

        /// <summary>
        /// Returns the amount of seconds since Epoch in UTC.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long ToEpochTimeSeconds(DateTime dateTime)
        {
            // A DateTime of kind Unspecified is taken as local time by ToUniversalTime.
            // Convert.ToInt64 rounds fractional seconds to nearest even rather than truncating.
            return Convert.ToInt64((dateTime.ToUniversalTime() - Epoch).TotalSeconds);
        }

        /// <summary>
        /// Returns the DateTime matching the given nanoseconds since ECatDistributedClocks.
        /// </summary>
        /// <param name="nsSinceECatDistributedClocks"></param>
        /// <returns></returns>
        public static DateTime FromECatDistributedClocksNanoseconds(long nsSinceECatDistributedClocks)
        {
            // Resolution is 100 ns; e.g. 250 ns becomes 2 ticks, because the remainder is
            // truncated.
            var ticksSinceECatDC = (long)(nsSinceECatDistributedClocks / NanosecondsPerTick);
            var timeSpan = new TimeSpan(ticksSinceECatDC);

            return ECatDistributedClocks.Add(timeSpan);
        }

        /// <summary>
        /// Returns the amount nanoseconds since ECatDistributedClocks in UTC.
        /// </summary>
        /// <param name="dateTime"></param>
        /// <returns></returns>
        public static long ToECatDistributedClocksNanoseconds(DateTime dateTime)
        {
            // Ticks are subtracted first, so the difference stays exact before scaling by 100.
            return (long)((dateTime.ToUniversalTime().Ticks - ECatDistributedClocks.Ticks) * NanosecondsPerTick);
        }
    }
}
