/*
 * Builds alias-device icon bitmaps by picking a base image for an IconBase value and drawing
 * decorator images on top of it. CreateIcon gets the base from GetIconBase and filters the
 * requested decorators through ApplyConstrains. It then draws each remaining decorator in order
 * through the two Overlay methods, so later entries end up on top. ApplyConstrains sorts
 * decorators by the numeric band their enum value falls in, which is why the enum values are
 * spread out in blocks. The static dictionary, filled once in the static constructor, turns a
 * channel count into the matching input or output number decorator.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.AliasDeviceHandling
{
    public static class AliasDeviceIconGenerator
    {
        /// <summary>
        /// Chooses the base image: GetIconBase maps each of the three values to its own resource,
        /// and Unknown also suppresses every decorator in ApplyConstrains.
        /// </summary>
        public enum IconBase
        {
            Unknown,
            Safe,
            Standard,
        }

        /// <summary>
        /// Values are grouped into bands: CrcMismatch below None, input numbers 0 to 9, input icons
        /// from 65536, output numbers from 131072 and output icons from 196608. ApplyConstrains
        /// sorts decorators by these ranges, so a new member must sit inside the right band. The
        /// order within the icon bands matters because Max picks the winner.
        /// </summary>
        public enum IconDecorator
        {
            CrcMismatch = -2,
            /// <summary>
            /// None is -1, between CrcMismatch and InputsNumber0, so it falls outside every range
            /// ApplyConstrains collects and is dropped from the result; Overlay also draws nothing
            /// for it.
            /// </summary>
            None,

            /// <summary>
            /// Each member's value equals the channel count it shows, e.g. InputsNumber3 is 3.
            /// </summary>
            InputsNumber0 = 0,
            InputsNumber1,
            InputsNumber2,
            InputsNumber3,
            InputsNumber4,
            InputsNumber5,
            InputsNumber6,
            InputsNumber7,
            InputsNumber8,
            InputsNumber9,

            InputsIconNone = 65536,
            InputsIconRectangle,
            InputsIconRectangles,
            /// <summary>
            /// InputsIconAxis has the highest value in the input icon band, so it wins when several
            /// input icons are given; in ApplyConstrains it also removes input numbers and both
            /// rectangle icons.
            /// </summary>
            InputsIconAxis,

            /// <summary>
            /// OutputsNumber0 plus n stands for n output channels, e.g. OutputsNumber4 is 131076.
            /// </summary>
            OutputsNumber0 = 131072,
            OutputsNumber1,
            OutputsNumber2,
            OutputsNumber3,
            OutputsNumber4,
            OutputsNumber5,
            OutputsNumber6,
            OutputsNumber7,
            OutputsNumber8,
            OutputsNumber9,

            /// <summary>
            /// OutputsIconNone is the lowest output icon, so it survives ApplyConstrains only when
            /// it is the sole output icon, and Overlay draws nothing for it.
            /// </summary>
            OutputsIconNone = 196608,
            OutputsIconRectangle,
            OutputsIconRectangles,
        }

        /// <summary>
        /// Inclusive bounds of the two number bands; ApplyConstrains compares against them to split
        /// decorators into number groups and icon groups.
        /// </summary>
        static IconDecorator MinInputsNumber = IconDecorator.InputsNumber0;
        static IconDecorator MaxInputsNumber = IconDecorator.InputsNumber9;
        static IconDecorator MinOutputsNumber = IconDecorator.OutputsNumber0;
        static IconDecorator MaxOutputsNumber = IconDecorator.OutputsNumber9;

        /// <summary>
        /// Maps a channel count from 0 to 9 to the pair (input number, output number); any other
        /// count has no entry, so GetIONumberIconDecorator returns None.
        /// </summary>
        static Dictionary<int, Tuple<IconDecorator, IconDecorator>> ChannelNumberToIconDecorator;

        static AliasDeviceIconGenerator()
        {
            if (ChannelNumberToIconDecorator == null)
            {
                // Keys are 0 through 9 only; Item1 is the input decorator and Item2 the output
                // one.
                ChannelNumberToIconDecorator = new Dictionary<int, Tuple<IconDecorator, IconDecorator>>();
                ChannelNumberToIconDecorator.Add(0, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber0, IconDecorator.OutputsNumber0));
                ChannelNumberToIconDecorator.Add(1, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber1, IconDecorator.OutputsNumber1));
                ChannelNumberToIconDecorator.Add(2, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber2, IconDecorator.OutputsNumber2));
                ChannelNumberToIconDecorator.Add(3, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber3, IconDecorator.OutputsNumber3));
                ChannelNumberToIconDecorator.Add(4, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber4, IconDecorator.OutputsNumber4));
                ChannelNumberToIconDecorator.Add(5, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber5, IconDecorator.OutputsNumber5));
                ChannelNumberToIconDecorator.Add(6, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber6, IconDecorator.OutputsNumber6));
                ChannelNumberToIconDecorator.Add(7, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber7, IconDecorator.OutputsNumber7));
                ChannelNumberToIconDecorator.Add(8, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber8, IconDecorator.OutputsNumber8));
                ChannelNumberToIconDecorator.Add(9, new Tuple<IconDecorator, IconDecorator>(IconDecorator.InputsNumber9, IconDecorator.OutputsNumber9));
            }
        }

        /// <summary>
        /// Takes the base and the decorator list from the settings object; a null settings argument
        /// fails at the property access.
        /// </summary>
        public static Bitmap CreateIcon(AliasDeviceIconSettings iconSettings)
        {
            return CreateIcon(iconSettings.Icon, iconSettings.Decorators);
        }

        /// <summary>
        /// iconDecorators is enumerated several times by ApplyConstrains, so it must yield the same
        /// items on each pass, and a null sequence fails there. The result is the bitmap from
        /// GetIconBase with the overlays drawn into it.
        /// </summary>
        public static Bitmap CreateIcon(IconBase iconBase, IEnumerable<IconDecorator> iconDecorators)
        {
            Bitmap bitmap = GetIconBase(iconBase);
            // Filtering must come before drawing, and the drawing order follows the concatenation
            // in ApplyConstrains: input numbers, input icon, output numbers, output icon, then
            // CrcMismatch on top.
            IEnumerable<IconDecorator> decorators = ApplyConstrains(iconBase, iconDecorators);
            foreach (var d in decorators)
            {
                Overlay(ref bitmap, d);
            }
            return bitmap;
        }

        /// <summary>
        /// Looks the count up in ChannelNumberToIconDecorator: (3, true) gives InputsNumber3 and
        /// (3, false) gives OutputsNumber3. Counts of 12 or -1 give None, which ApplyConstrains
        /// later discards, so no number is drawn.
        /// </summary>
        public static IconDecorator GetIONumberIconDecorator(int nChannels, bool isInput)
        {
            IconDecorator iconDec = IconDecorator.None;
            if (ChannelNumberToIconDecorator.ContainsKey(nChannels))
            {
                if (isInput)
                {
                    iconDec = ChannelNumberToIconDecorator[nChannels].Item1;
                }
                else
                {
                    iconDec = ChannelNumberToIconDecorator[nChannels].Item2;
                }

            }
            return iconDec;
        }

        public static IconDecorator GetInputsNumberIconDecorator(int nChannels)
        {
            return GetIONumberIconDecorator(nChannels, true);
        }

        public static IconDecorator GetOutputsNumberIconDecorator(int nChannels)
        {
            return GetIONumberIconDecorator(nChannels, false);
        }

        /// <summary>
        /// Unknown, Standard and Safe each map to a resource image; any other value cast into
        /// IconBase throws NotImplementedException naming the value.
        /// </summary>
        private static Bitmap GetIconBase(IconBase iconBase)
        {
            Bitmap icon = null;
            switch (iconBase)
            {
                case AliasDeviceIconGenerator.IconBase.Unknown:
                    icon = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Base_Unknown;
                    break;
                case AliasDeviceIconGenerator.IconBase.Standard:
                    icon = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliaDevice_Icon_Base_Standard;
                    break;
                case AliasDeviceIconGenerator.IconBase.Safe:
                    icon = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Base_Safe;
                    break;
                default:
                    throw new NotImplementedException(iconBase.ToString());
            }
            return icon;
        }

        /// <summary>
        /// Returns a lazily evaluated sequence; every Count and Contains below enumerates the input
        /// again.
        /// </summary>
        private static IEnumerable<IconDecorator> ApplyConstrains(IconBase iconBase, IEnumerable<IconDecorator> decorators)
        {
            // Splits the input by enum band and removes duplicates within each group: input
            // numbers, input icons between the two number bands, output numbers, output icons
            // above MaxOutputsNumber, and values below None (CrcMismatch). None itself belongs to
            // no group.
            IEnumerable<IconDecorator> iconListNumbers = decorators.Where(d => MinInputsNumber <= d && d <= MaxInputsNumber).Distinct();
            IEnumerable<IconDecorator> oconListNumbers = decorators.Where(d => MinOutputsNumber <= d && d <= MaxOutputsNumber).Distinct();
            IEnumerable<IconDecorator> gcIconList = decorators.Where(d => MaxInputsNumber < d && d < MinOutputsNumber).Distinct();
            IEnumerable<IconDecorator> gcOconList = decorators.Where(d => MaxOutputsNumber < d).Distinct();
            IEnumerable<IconDecorator> invDecoList = decorators.Where(d => d < IconDecorator.None).Distinct();

            // Two different input numbers conflict, and because this group never contains None,
            // the filter empties it. For example, {InputsNumber2, InputsNumber3} draws no input
            // number, while {InputsNumber2, InputsNumber2} keeps one after Distinct.
            if (iconListNumbers.Count() > 1)
            {
                iconListNumbers = iconListNumbers.Where(d => d == IconDecorator.None);
            }
            if (oconListNumbers.Count() > 1)
            {
                oconListNumbers = oconListNumbers.Where(d => d == IconDecorator.None);
            }

            // The axis icon excludes the input number and both rectangle icons on each side;
            // OutputsIconNone and the output numbers stay.
            if (gcIconList.Contains(AliasDeviceIconGenerator.IconDecorator.InputsIconAxis))
            {
                iconListNumbers = iconListNumbers.Where(d => d == IconDecorator.None);
                gcIconList = gcIconList.Where(d => d != IconDecorator.InputsIconRectangle && d != IconDecorator.InputsIconRectangles);
                gcOconList = gcOconList.Where(d => d != IconDecorator.OutputsIconRectangle && d != IconDecorator.OutputsIconRectangles);
            }

            // Of several input icons only the highest value stays, e.g. {InputsIconRectangle,
            // InputsIconRectangles} keeps InputsIconRectangles; after the axis step this also
            // keeps InputsIconAxis over InputsIconNone.
            if (gcIconList.Count() > 1)
            {
                gcIconList = new List<IconDecorator>(new IconDecorator[] { gcIconList.Max() });
            }
            // Output icons follow the same rule: OutputsIconRectangles beats OutputsIconRectangle,
            // which beats OutputsIconNone.
            if (gcOconList.Count() > 1)
            {
                gcOconList = new List<IconDecorator>(new IconDecorator[] { gcOconList.Max() });
            }

            // This order becomes the drawing order in CreateIcon, so the CRC mismatch overlay is
            // painted last, over everything else.
            IEnumerable<IconDecorator> decoStep1 = iconListNumbers.Concat(gcIconList).Concat(oconListNumbers).Concat(gcOconList).Concat(invDecoList);

            // None is never in decoStep1, so for an Unknown base this leaves an empty sequence and
            // only the bare base image is returned.
            if (iconBase == IconBase.Unknown)
            {
                decoStep1 = decoStep1.Where(d => d == IconDecorator.None);
            }

            return decoStep1;
        }

        /// <summary>
        /// Picks the resource image and top-left position for one decorator and draws it;
        /// decorators without an image leave target unchanged.
        /// </summary>
        private static void Overlay(ref Bitmap target, AliasDeviceIconGenerator.IconDecorator decorator)
        {
            Bitmap overlay = null;
            // The CRC, rectangle and axis overlays never set a position, so they are drawn from
            // this top-left corner.
            Point position = new Point(0, 0);
            switch (decorator)
            {
                case AliasDeviceIconGenerator.IconDecorator.CrcMismatch:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_CrcMismatch;
                    position = new Point(0, 0);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.None:
                    break;
                // A zero count draws no digit, for inputs and outputs alike.
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber0:
                    overlay = null;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber1:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_1;
                    // Input digits sit one pixel in from the top-left corner.
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber2:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_2;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber3:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_3;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber4:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_4;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber5:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_5;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber6:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_6;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber7:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_7;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber8:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_8;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsNumber9:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_9;
                    position = new Point(1, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsIconNone:
                    overlay = null;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsIconRectangle:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Input;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsIconRectangles:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Inputs;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.InputsIconAxis:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Axis;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber0:
                    overlay = null;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber1:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_1;
                    // Output digits are placed six pixels in from the target's right edge and one
                    // pixel from the top, e.g. x = 10 for a 16-pixel-wide base.
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber2:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_2;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber3:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_3;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber4:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_4;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber5:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_5;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber6:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_6;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber7:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_7;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber8:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_8;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsNumber9:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_9;
                    position = new Point(target.Width - 6, 1);
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsIconRectangle:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Output;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsIconRectangles:
                    overlay = Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties.Images.AliasDevice_Icon_Outputs;
                    break;
                case AliasDeviceIconGenerator.IconDecorator.OutputsIconNone:
                    break;
                // Values outside the declared members, such as integers cast to IconDecorator that
                // still fall inside a band, throw with the value's text.
                default:
                    throw new NotImplementedException(decorator.ToString());
            }

            // Skipped for None, the two zero counts and the two icon None values, which set no
            // image.
            if (overlay != null)
            {
                Overlay(ref target, overlay, position);
            }
        }

        /// <summary>
        /// Draws overlay with its upper-left corner at position, directly into target.
        /// Graphics.FromImage throws for bitmaps with an indexed pixel format, so the base images
        /// must use a non-indexed format.
        /// </summary>
        private static void Overlay(ref Bitmap target, Bitmap overlay, Point position)
        {

            /// Draw overlay onto the defined position of the target image
            using (Graphics gr = Graphics.FromImage(target))
            {
                gr.DrawImage(overlay, position);
            }
        }
    }
}
