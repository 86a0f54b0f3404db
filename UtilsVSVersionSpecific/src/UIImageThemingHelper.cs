/*
 * Produces a copy of a bitmap themed against a background colour; the Color overload converts the
 * colour to a Win32 value and defers to the uint overload, which does the work.
 */
using System.Drawing;
using Microsoft.VisualStudio.PlatformUI;


namespace Privalix.TwinCAT.XAE.Vsx.TwinSafe.Utilities.VSVersionSpecific
{
    public static class UIImageThemingHelper
    {
        public static Bitmap GetThemedImage(Bitmap input, Color backgroundColour)
        {
            // ToWin32 packs the colour as 0x00BBGGRR, so the cast to uint keeps it non-negative.
            return GetThemedImage(input, (uint)ColorTranslator.ToWin32(backgroundColour));
        }

        public static Bitmap GetThemedImage(Bitmap input, uint backgroundColour)
        {
            // A null input yields null instead of reaching the theming call.
            if (input == null)
            { 
                return input;
            }

            return ImageThemingUtilities.GetThemedBitmap(input, backgroundColour);
        }

    }
}
