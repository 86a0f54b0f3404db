/*
 * A Windows Forms control that draws hardware address switches showing a numeric address. It draws
 * either blocks of DIP switches, where each bit of the value sets one lever, or a row of rotary
 * switches, where each base-N digit sets one pointer. Setting AddressSwitchType or Value
 * invalidates the control only on a real change. OnPaint then picks the drawing routine for the
 * current type. When Value is null or too large for the layout, switches are drawn without lever
 * or pointer positions. Every shape is sized from text measured with the control's Font, so the
 * drawing scales with the font.
 */
using Privalix.TwinCAT.XAE.Vsx.TwinSafe.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace Privalix.SALDesigner.TC3CustomCode.SafetyProject.TargetSystemHandling.Controls
{
    /// <summary>
    /// Displays the mapped physical setting of switches or display for setting the hardware id
    /// </summary>
    public class AddressSwitches : Control
    {
        /// <summary>
        /// Null means the address is unknown; the painters then leave out lever positions and
        /// pointers.
        /// </summary>
        private uint? _value;
        /// <summary>
        /// Selects which painter OnPaint calls; it starts as the 1×10 DIP layout set in the
        /// constructor.
        /// </summary>
        private AddressSwitchType _addressSwitchType;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddressSwitches" /> class.
        /// </summary>
        public AddressSwitches()
            : base()
        {
            // Double buffering paints off-screen first, so the many overlapping fills per switch
            // do not flicker. TabStop false keeps this display-only control out of Tab navigation.
            this.DoubleBuffered = true;
            this.TabStop = false;

            // Let's start out with appropriate default values for a 1:10 address switch.
            _addressSwitchType = AddressSwitchType.DipSwitches_1_10;
        }

        /// <summary>
        /// Address switch type used.
        /// </summary>
        public AddressSwitchType AddressSwitchType
        {
            get { return _addressSwitchType; }
            set
            {
                // Only a real change repaints, so assigning the current type again costs nothing.
                if (value != _addressSwitchType)
                {
                    _addressSwitchType = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Address value, or <see langword="null"/> if unknown.
        /// </summary>
        public uint? Value
        {
            get { return _value; }
            set
            {
                // Nullable comparison: null against null counts as equal, but null against a
                // number is a change, so going to or from unknown also repaints.
                if (value != _value)
                {
                    _value = value;
                    Invalidate();
                }
            }
        }

        /// <summary>
        /// Paint.
        /// </summary>
        /// <param name="e"><see cref="PaintEventArgs"/>.</param>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Each type maps to fixed counts: 1 block of 10 or 2 blocks of 8 DIP switches, or 3
            // rotary switches of 16 positions. None paints nothing, and a type without a case
            // throws during painting.
            switch (AddressSwitchType)
            {
                case AddressSwitchType.None:
                    OnPaintNone(e.Graphics);
                    break;
                case AddressSwitchType.DipSwitches_1_10:
                    OnPaintDipSwitches(e.Graphics, 1, 10, true);
                    break;
                case AddressSwitchType.DipSwitches_2_08:
                    OnPaintDipSwitches(e.Graphics, 2, 8, true);
                    break;
                case AddressSwitchType.RotarySwitches_3_16:
                    OnPaintRotarySwitches(e.Graphics, 3, 16);
                    break;
                default:
                    throw new NotImplementedException(
                        string.Format("Case '{0}' not implemented yet.", AddressSwitchType));
            }
        }
        
        /// <summary>
        /// Paints an empty view with no address switches available.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> to paint on.</param>
        private void OnPaintNone(Graphics graphics)
        {
        }
        
        /// <summary>
        /// Paints <see cref="AddressSwitchType.DipSwitches_1_10"/> and <see cref="AddressSwitchType.DipSwitches_2_08"/>.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> to paint on.</param>
        /// <param name="nDipSwitchBlocks">Number of DIP switch blocks.</param>
        /// <param name="nDipSwitchesPerBlock">Number of DIP switches per block.</param>
        /// <param name="numbersAbove">If set to <c>true</c> numbers get displayed above the DIP switches; otherwise, below.</param>
        private void OnPaintDipSwitches(Graphics graphics, int nDipSwitchBlocks, int nDipSwitchesPerBlock, bool numbersAbove)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // Block and switch counts must be positive, and their product at most 32, so every
            // switch maps to one bit of a uint.
            if (nDipSwitchBlocks < 1) throw new ArgumentException();
            if (nDipSwitchesPerBlock < 1) throw new ArgumentException();

            int nTotalDipSwitches = nDipSwitchBlocks * nDipSwitchesPerBlock;
            if (nTotalDipSwitches > 32) throw new ArgumentException();

            // The shift is done in long so 32 switches give 0xFFFFFFFF instead of wrapping. For 10
            // switches the mask is 1023, and for 2×8 it is 65535.
            uint totalMask = (uint)((1L << nTotalDipSwitches) - 1L);

            // Values above the mask cannot be shown on this many switches, so they are treated
            // like an unknown value.
            bool knowValue = Value.HasValue && 0 <= Value && Value <= totalMask;
            
            var size = new SizeF(0, 0);

            // The ON and OFF captions are stacked in a column left of the switches. Their combined
            // height, plus a gap of a quarter line height rounded up, becomes every switch's
            // height. The lever's top end therefore lines up with ON and its bottom end with OFF.
            string onString  = Resources.TargetSystem_HardwareAddress_DipSwitchOn;
            string offString = Resources.TargetSystem_HardwareAddress_DipSwitchOff;
            var onSize = Ceiling(graphics.MeasureString(onString, Font));
            var offSize = Ceiling(graphics.MeasureString(offString, Font));
            var stringSpacing = (float)Math.Ceiling(onSize.Height / 4);
            var stringsSize = new SizeF(Math.Max(onSize.Width, offSize.Width), onSize.Height + stringSpacing + offSize.Height);
            size.Height = stringsSize.Height;

            var switchSpacing = 0f;

            float w, h;
            // Blocks of more than 10 switches draw their numbers turned by 90 degrees, so the
            // switch width then follows the label height instead of its width.
            bool rotated = nDipSwitchesPerBlock > 10;
            var noSize = new SizeF(0, float.MaxValue);
            // Finds the widest and the lowest number label; noSize.Height starts at float.MaxValue
            // so the minimum works. With exactly 10 switches per block the loop stops at 9, so the
            // two-digit label 10 does not set the width of every switch.
            for (int i = 1; i <= nDipSwitchesPerBlock && (nDipSwitchesPerBlock != 10 || i < nDipSwitchesPerBlock); i++)
            {
                SizeF nSize = Ceiling(graphics.MeasureString(i.ToString(CultureInfo.InvariantCulture), Font));
                noSize.Width = Math.Max(noSize.Width, nSize.Width);
                noSize.Height = Math.Min(noSize.Height, nSize.Height);
            }

            size.Width = rotated ? noSize.Height : noSize.Width;
            size.Width = Math.Max(size.Width, 9); // ensure 9px minimum
            // w is the thickness unit of the nested rectangles: outer frame, light border, dark
            // body and lever each shrink by w per side. A 9 px wide switch gives w = 1.
            w = (float)Math.Floor(size.Width / 9f);
            // Lever height is the larger of the body's width and half the captions' height minus
            // 3w. Example: width 9, w 1 and captions of 15 px each give max(3, 15 - 3) = 12.
            h = Math.Max(size.Width - 6 * w, (float)Math.Floor((onSize.Height + offSize.Height) / 2f) - 3 * w) 
                ;
            // The step between switches is one w less than the switch width, so neighbours share
            // their outer frame line.
            float r = size.Width - w;

            using(Brush brush = new SolidBrush(ForeColor))
            using (Brush inverseBrush = new SolidBrush(BackColor))
            {
                float numbersY = 0;
                // With numbers above, captions and switches move down by the label height, or by
                // the label width when rotated, since the text is turned.
                if (numbersAbove)
                {
                    numbersY = rotated ? noSize.Width : noSize.Height;
                    numbersY += switchSpacing;
                }

                var onStringLocation = new PointF(0, numbersY);
                var offStringLocation = new PointF(0, numbersY + onSize.Height + stringSpacing);
                graphics.DrawString(onString, Font, brush, onStringLocation);
                graphics.DrawString(offString, Font, brush, offStringLocation);

                // The first switch starts right of the caption column, after the caption gap plus
                // one w.
                var mSwitchLocation = new PointF(stringsSize.Width + stringSpacing + w, onStringLocation.Y);

                // mask walks through the bits across all blocks: bit 0 is switch 1 of block 1, and
                // for 2×8 bit 8 is switch 1 of block 2.
                uint mask = 1;
                for (int b = 1; b <= nDipSwitchBlocks; b++)
                {
                    for (int s = 1; s <= nDipSwitchesPerBlock; s++)
                    {
                        var outer = new RectangleF(mSwitchLocation, size);
                        graphics.FillRectangle(brush, outer);

                        var border = outer;
                        border.Inflate(-w, -w);
                        graphics.FillRectangle(inverseBrush, border);

                        var inner = border;
                        inner.Inflate(-w, -w);
                        graphics.FillRectangle(brush, inner);

                        if (knowValue)
                        {
                            var on = inner;
                            on.Inflate(-w, -w);
                            // A cleared bit moves the lever to the bottom (OFF) end of the body; a
                            // set bit leaves it at the top (ON) end.
                            if ((Value.Value & mask) == 0)
                            {
                                on.Y += on.Height - h;
                            }
                            on.Height = h;
                            graphics.FillRectangle(inverseBrush, on);
                        }

                        // The label transform is saved and restored per switch, so translations
                        // and rotations do not add up across switches.
                        var state = graphics.Save();
                        graphics.TranslateTransform(mSwitchLocation.X + w, 0);
                        if (!numbersAbove)
                        {
                            graphics.TranslateTransform(0, mSwitchLocation.Y + size.Height + switchSpacing);
                        }
                        // Rotated labels turn −90 degrees above the switch or +90 degrees below
                        // it. Each rotation comes with a translation so the turned text stays
                        // inside the switch's slot.
                        if (rotated && numbersAbove)
                        {
                            graphics.TranslateTransform(0, noSize.Height);
                            graphics.RotateTransform(-90);
                        }
                        else
                        if (rotated && !numbersAbove)
                        {
                            graphics.TranslateTransform(noSize.Height, 0);
                            graphics.RotateTransform(90);
                        }
                        // Numbers restart at 1 in each block.
                        graphics.DrawString(s.ToString(), Font, brush, new PointF());
                        graphics.Restore(state);

                        mask <<= 1;

                        mSwitchLocation.X += r;
                    }
                    // Block gap: one extra switch step after each block, plus half a step more for
                    // unrotated 10-switch blocks.
                    mSwitchLocation.X += r;
                    if (nDipSwitchesPerBlock == 10 && !rotated)
                    {
                        mSwitchLocation.X += (float)Math.Floor(r / 2);
                    }
                }
            }
        }

        /// <summary>
        /// Paints <see cref="AddressSwitchType.RotarySwitches_3_16"/>.
        /// </summary>
        /// <param name="graphics"><see cref="Graphics"/> to paint on.</param>
        /// <param name="numberOfRotarySwitches">The number of rotary switches</param>
        /// <param name="numberOfPositionsPerTurn">The number of positions per turn of a rotary switch</param>
        private void OnPaintRotarySwitches(Graphics graphics, int numberOfRotarySwitches, int numberOfPositionsPerTurn)
        {
            if (graphics == null) throw new ArgumentNullException("graphics");
            // At least two positions per turn and one switch are required.
            if (numberOfPositionsPerTurn < 2) throw new ArgumentException();
            if (numberOfRotarySwitches < 1) throw new ArgumentException();

            // Largest value the switches can show is positions to the power of switches, minus
            // one: 16^3 − 1 = 4095 for three 16-position switches.
            uint totalMask = (uint)(Math.Pow(numberOfPositionsPerTurn, numberOfRotarySwitches) - 1);
            if (totalMask > uint.MaxValue) throw new ArgumentException();

            var knowValue = Value.HasValue && 0 <= Value && Value <= totalMask;

            // Below 8 positions every position is labelled; otherwise every ((n + 3) / 4)-th one,
            // so 16 positions get labels 0, 4, 8 and C.
            var hStep = numberOfPositionsPerTurn < 8
                            ? 1
                            : (numberOfPositionsPerTurn + 3) / 4; // we want scales of 0, 4, 8, 12, ... - NOT 0, 8, 16, ...

            var max = new SizeF(0, 0);
            for (int i = 0; i < numberOfPositionsPerTurn; i += hStep)
            {
                var strSize = Ceiling(graphics.MeasureString(i.ToString("X"), Font));
                max.Width = Math.Max(max.Width, strSize.Width);
                max.Height = Math.Max(max.Height, strSize.Height);
            }

            // maxDim, the larger of label width and height, leaves room for a label at any angle
            // round the knob.
            var maxDim = Math.Max(max.Width, max.Height);
            
            var nSpacing = 0f;
            // The knob radius is three quarters of maxDim but at least 10 px, and outerR serves as
            // the knob's diameter. nWidth, at least 1 px, is the ring thickness and pen width, and
            // tick marks are twice that long.
            var innerR = Math.Max(10, (float)Math.Floor(maxDim * 3.0f / 4));
            var outerR = innerR * 2;
            var outerSize = new SizeF(outerR, outerR);
            var nWidth = Math.Max(1, (float)Math.Floor(innerR / 10));
            var tipWidth = 2 * nWidth;
            // Each switch cell is a square wide enough for knob, ticks and labels on both sides.
            var mSize = new SizeF(2 * (innerR + tipWidth + nSpacing + maxDim), 2 * (innerR + tipWidth + nSpacing + maxDim));

            var markerR = 2 * nWidth;
            var markerSize = new SizeF(2 * markerR, 2 * markerR);

            // Position 0 sits at angle π, the left side. Angles fall as the position rises, and
            // the sine is negated because screen y grows downward, so positions run clockwise.
            // With 16 positions, position 4 is at the top and position 8 on the right.
            double turnStep = 2 * Math.PI / numberOfPositionsPerTurn; // fraction of full circle in rad
            double zeroRad = Math.PI;

            var switchValues = new List<uint>();
            if (knowValue)
            {
                var val = Value.Value;
                // Splits the value into base-n digits, least significant first, so switch 0
                // (leftmost) gets the lowest digit. Example: 419 with 16 positions gives 3, 10 and
                // 1, shown as 3, A and 1 from left to right.
                for (int i = 0; i < numberOfRotarySwitches; ++i)
                {
                    uint value = val % (uint)numberOfPositionsPerTurn;
                    val /= (uint)numberOfPositionsPerTurn;
                    switchValues.Add(value);
                }
            }

            var mainState = graphics.Save();
            // The origin moves to the first cell's centre. The outer state is restored at the end,
            // so the caller's transform is unchanged.
            graphics.TranslateTransform(mSize.Width / 2, mSize.Height / 2);

            using (var brush = new SolidBrush(ForeColor))
            using (var fillBrush = new SolidBrush(Color.FromArgb(238, 210, 2)))
            using (var pen = new Pen(brush, nWidth))
            {
                for (int p = 0; p < numberOfRotarySwitches; p++)
                {
                    var state = graphics.Save();
                    // Switches are spaced one cell width plus one knob radius apart.
                    graphics.TranslateTransform((mSize.Width + innerR) * p, 0);

                    // The knob is a ForeColor disc, then the same disc shrunk by nWidth in the
                    // fill colour, leaving a ring; a small disc marks the centre.
                    var outer = new RectangleF(new PointF(-innerR, -innerR), outerSize);
                    graphics.FillEllipse(brush, outer);
                    outer.Inflate(-nWidth, -nWidth);
                    graphics.FillEllipse(fillBrush, outer);

                    var marker = new RectangleF(new PointF(-markerR, -markerR), markerSize);
                    graphics.FillEllipse(brush, marker);

                    // tips and numbers
                    for (int i = 0; i < numberOfPositionsPerTurn; i++)
                    {
                        var rad = zeroRad - (i * turnStep);
                        var sin = -Math.Sin(rad);
                        var cos = Math.Cos(rad);
                        var innerTip = new PointF((float)(innerR * cos), (float)(innerR * sin));
                        var outerTip = new PointF((float)((innerR + tipWidth) * cos), (float)((innerR + tipWidth) * sin));
                        graphics.DrawLine(pen, innerTip, outerTip);

                        if (i % hStep == 0)
                        {
                            var label = i.ToString("X");
                            var labelSize = Ceiling(graphics.MeasureString(label, Font));
                            // Shifts the label by (cos − 1)/2 of its width and (sin − 1)/2 of its
                            // height so it sits outside the tick. On the right (cos 1) the label
                            // starts at the tick and on the left (cos −1) it ends there. Above
                            // (sin −1) its bottom rests on the tick.
                            var loc = new PointF(
                                (float)((innerR + tipWidth + nSpacing) * cos + ((cos - 1) * labelSize.Width / 2)),
                                (float)((innerR + tipWidth) * sin + ((sin - 1) * labelSize.Height / 2)));
                            graphics.DrawString(label, Font, brush, loc);
                        }

                        // The pointer is a line from the centre to the inner end of the tick
                        // matching this switch's digit; with an unknown value no pointer is drawn.
                        if (knowValue && switchValues[p] == i)
                        {
                            var zeroPoint = new PointF();
                            graphics.DrawLine(pen, zeroPoint, innerTip);
                        }
                    }
                    graphics.Restore(state);
                }
            }

            graphics.Restore(mainState);
        }

        /// <summary>
        /// Returns a <see cref="SizeF"/> containing the ceiled floatings points.
        /// </summary>
        /// <param name="size">The <see cref="SizeF"/> to be ceiled.</param>
        private static SizeF Ceiling(SizeF size)
        {
            // Rounds each dimension up to whole pixels, so sizes built from measured text do not
            // cut off fractions.
            return new SizeF {Width = (float) Math.Ceiling(size.Width), Height = (float) Math.Ceiling(size.Height)};
        }
    }
}
