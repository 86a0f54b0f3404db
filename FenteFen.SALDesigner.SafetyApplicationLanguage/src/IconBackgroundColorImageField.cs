/*
 * Recolors a field's icon to a per-block background color. On each paint, GetDisplayImage takes
 * the base image and, for a UserFunctionBlock that sits in a network of a safety application,
 * picks a target color. It takes the block's own library color first, then a color from the
 * application's resolver. If that color differs from the default, ReplaceColor builds a recolored
 * copy. The copy is cached per color on this field instance, so later paints reuse it instead of
 * scanning pixels again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Microsoft.VisualStudio.Modeling.Diagrams;

namespace FenteFen.SALDesigner.SafetyApplicationLanguage
{
    /// <summary>
    /// Specialized UnscaledImageField that replaces the image background
    /// </summary>
    internal class IconBackgroundColorImageField : UnscaledImageField
    {
        /// <summary>
        /// Maps a target color to its recolored image; only successful recolorings are stored, and
        /// nothing is ever removed.
        /// </summary>
        private Dictionary<Color, Image> mDictCacheColorAndImage;
        public IconBackgroundColorImageField(string fieldName, Image image)
            : base(fieldName, image)
        {
            this.mDictCacheColorAndImage = new Dictionary<Color, Image>();
        }

        public override Image GetDisplayImage(ShapeElement parentShape)
        {
            Image image = base.GetDisplayImage(parentShape);
            var shape = ((PresentationElement)parentShape).ModelElement as UserFunctionBlock;
            if (shape != null && shape.Network != null && shape.Network.SafetyApplication != null)
            {
                // Both colors start as the same default, so when neither branch below sets a new
                // color, the equality check skips recoloring and the base image is returned as is.
                Color colorOriginal = Color.FromArgb(255, 240, 228, 140);
                Color colorNew = Color.FromArgb(255, 240, 228, 140);

                // If we have an ufb implementation, the library details may be filled and the color should 
                // belong to exactly this instance.
                if (!shape.LibraryDetails_UfbIconBackgroundColor.IsEmpty)
                {
                    colorNew = shape.LibraryDetails_UfbIconBackgroundColor;
                }
                // If not we take a designated color if we know it, otherwise we use the default.
                else if (shape.Network.SafetyApplication.UserFunctionBlockResolver != null)
                {
                    // An empty library guid on the block falls back to the application's library
                    // guid before the resolver is asked for a color.
                    Guid libraryGuid = shape.IsLibraryGuidEmpty ? shape.Network.SafetyApplication.LibraryGuid : shape.LibraryGuid;
                    colorNew = shape.Network.SafetyApplication.UserFunctionBlockResolver.ToColor(shape.SchematicGuid, libraryGuid);
                }

                // Equal colors need no pixel work; only a differing color reaches the cache or
                // ReplaceColor.
                if (colorOriginal != colorNew)
                {
                    // The key is only the color, so the first image recolored for a color is
                    // reused for every later paint with that color.
                    if (this.mDictCacheColorAndImage.ContainsKey(colorNew))
                    {
                        image = mDictCacheColorAndImage[colorNew];
                    }
                    else
                    {
                        // A null result means recoloring threw; the base image is then shown and
                        // nothing is cached, so the next paint tries again.
                        Image imageNew = ReplaceColor(image, 15, colorOriginal, colorNew);
                        if (imageNew != null)
                        {
                            image = imageNew;
                            this.mDictCacheColorAndImage.Add(colorNew, image);
                        }
                    }
                }
            }
            return image;
        }

        private Image ReplaceColor(Image inputImage, int tolerance, Color oldColor, Color newColor)
        {
            Bitmap bmp = null;

            try
            {
                bmp = new Bitmap(inputImage.Width, inputImage.Height);

                // Copies the source into a new bitmap so the pixel loop never alters the input
                // image.
                Graphics.FromImage(bmp).DrawImage(inputImage, 0, 0);

                for (Int32 row = 0; row < bmp.Height; row++)
                {
                    for (Int32 col = 0; col < bmp.Width; col++)
                    {
                        Color imagePixel = bmp.GetPixel(col, row);
                        // The bounds are strict, so with tolerance 15 a channel must be within 14
                        // of the old value on all three channels to be replaced.
                        if (imagePixel.R > (oldColor.R - tolerance) && imagePixel.R < (oldColor.R + tolerance) &&
                            imagePixel.G > (oldColor.G - tolerance) && imagePixel.G < (oldColor.G + tolerance) &&
                            imagePixel.B > (oldColor.B - tolerance) && imagePixel.B < (oldColor.B + tolerance))
                        {
                            int deltaR = oldColor.R - imagePixel.R;
                            int deltaG = oldColor.G - imagePixel.G;
                            int deltaB = oldColor.B - imagePixel.B;

                            // Both branches give the new channel minus the distance from the old
                            // one. Example: old 240, new 100; a pixel of 245 gives delta -5, so
                            // 100 + (-5) = 95, and a pixel of 235 gives delta 5, so 100 - 5 = 95.
                            int red = (imagePixel.R > oldColor.R) ? newColor.R + deltaR : newColor.R - deltaR;
                            if (red > 255)
                            {
                                red = 255;
                            }
                            if (red < 0)
                            {
                                red = 0;
                            }

                            int green = (imagePixel.G > oldColor.G) ? newColor.G + deltaG : newColor.G - deltaG;
                            if (green > 255)
                            {
                                green = 255;
                            }
                            if (green < 0)
                            {
                                green = 0;
                            }

                            int blue = (imagePixel.B > oldColor.B) ? newColor.B + deltaB : newColor.B - deltaB;
                            if (blue > 255)
                            {
                                blue = 255;
                            }
                            if (blue < 0)
                            {
                                blue = 0;
                            }

                            // The three-argument FromArgb gives alpha 255, so every replaced pixel
                            // comes out fully opaque.
                            bmp.SetPixel(col, row, Color.FromArgb(red, green, blue));
                        }
                    }
                }
            }
            catch (Exception)
            {
                // Any failure during copying or scanning is reported to the caller as null rather
                // than as an exception.
                return null;
            }
            return bmp;
        }
    }
}
