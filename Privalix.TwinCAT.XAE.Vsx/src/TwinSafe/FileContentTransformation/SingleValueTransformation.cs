/*
 * Maps a single value onto two independent channels with the affine form z = A * x + B. Each
 * channel uses its own constant pair, and there are overloads for long, int and bool inputs.
 */
using System;

namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.FileContentTransformation
{
    public static class SingleValueTransformation
    {
        /// <summary>
        /// Slope and offset for channel 1 (A_C1, B_C1) and channel 2 (A_C2, B_C2). The bool
        /// overloads repeat these values as literals, so a change here must be made there too.
        /// </summary>
        private const int A_C1 = 42701;
        private const int A_C2 = -42703;
        private const int B_C1 = 42698;
        private const int B_C2 = -42699;

        public static long TransformationChannel1(long x_long)
        {
            long z_long = 0;
            // Only inputs from Int32.MinValue to UInt32.MaxValue are transformed, and anything
            // outside returns 0. At the upper bound the product is about 1.8e14, well inside long.
            if ((Int32.MinValue <= x_long) && (x_long <= UInt32.MaxValue))
            {
                z_long = (SingleValueTransformation.A_C1 * x_long) + SingleValueTransformation.B_C1;
            }
            return z_long;
        }

        public static long TransformationChannel1(int x_int)
        {
            // Casting to long before multiplying keeps the product from overflowing int; for x = 1
            // the result is 42701 + 42698 = 85399.
            return (SingleValueTransformation.A_C1 * (long)x_int) + (SingleValueTransformation.B_C1);
        }

        public static long TransformationChannel1(bool x_bool)
        {
            long z_long = 0;
            // Treats true as 1 and false as 0, matching the int overload: true gives 85399, false
            // gives 42698.
            if (x_bool == true)
            {
                z_long = 42701 + 42698;
            }
            else
            {
                z_long = 42698;
            }
            return z_long;
        }

        public static long TransformationChannel2(long x_long)
        {
            long z_long = 0;
            if ((Int32.MinValue <= x_long) && (x_long <= UInt32.MaxValue))
            {
                z_long = SingleValueTransformation.A_C2 * x_long + SingleValueTransformation.B_C2;
            }
            return z_long;
        }

        public static long TransformationChannel2(int x_int)
        {
            return SingleValueTransformation.A_C2 * (long)x_int + SingleValueTransformation.B_C2;
        }

        public static long TransformationChannel2(bool x_bool)
        {
            long z_long = 0;
            // Same scheme with the channel 2 constants: true gives -85402, false gives -42699.
            if (x_bool == true)
            {
                z_long = -42703 -42699;
            }
            else
            {
                z_long = -42699;
            }
            return z_long;
        }
    }
}
