/*
 * Holds one immutable 32-bit ARGB colour with an optional name and converts it between
 * PowerPoint's RGB integer (red in the lowest byte), hex text, System.Drawing.Color and HSL. The
 * Apply overloads write the colour into Office and PowerPoint colour, fill and line formats. The
 * Compare overloads test whether such a format already holds exactly this colour. HSL values are
 * worked out from the bytes on each read and never stored.
 */
using System;
using System.Globalization;
using Microsoft.Office.Core;
using PP = Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model
{
    /// <summary>
    /// A colour of the colour palettes: ARGB value, optional name, HSL view and how it is written to and compared with Office colour formats.
    /// </summary>
    public class Color
    {
        /// <summary>
        /// Layout 0xAARRGGBB: alpha in bits 24 to 31, then red, green and blue, which the byte
        /// properties below read by shifting and truncating.
        /// </summary>
        private readonly uint _argb;
        private readonly string _name;

        public Color(uint argb)
            : this(argb, null)
        {
        }

        public Color(uint argb, string name)
        {
            _argb = argb;
            _name = name;
        }

        public uint ARGB => _argb;

        public string Name => _name;

        /// <summary>
        /// The byte cast keeps the lowest eight bits after the shift; for 0x80FF4010, A is 0x80, R
        /// 0xFF, G 0x40 and B 0x10.
        /// </summary>
        public byte A => (byte)(_argb >> 24);

        public byte R => (byte)(_argb >> 16);

        public byte G => (byte)(_argb >> 8);

        public byte B => (byte)_argb;

        /// <summary>Hue, 0 to 1.</summary>
        public double H => ToHsl().Item1;

        /// <summary>Saturation, 0 to 1.</summary>
        public double S => ToHsl().Item2;

        /// <summary>Lightness, 0 to 1.</summary>
        public double L => ToHsl().Item3;

        /// <summary>
        /// The name if the colour has one, else its hex value.
        /// </summary>
        public virtual string ToolTip => string.IsNullOrEmpty(_name) ? ToString() : _name;

        public override string ToString()
        {
            // Alpha is not written, so 0x80FF4010 gives "#FF4010".
            return $"#{R:X2}{G:X2}{B:X2}";
        }

        /// <summary>
        /// The colour as PowerPoint stores RGB values: red in the lowest byte.
        /// </summary>
        public int ToPptRgb()
        {
            // Byte order is reversed against ARGB and alpha is dropped: orange #FF8000 gives
            // 0x0080FF.
            return R | (G << 8) | (B << 16);
        }

        /// <summary>
        /// Converts a PowerPoint RGB value (red in the lowest byte) to an opaque ARGB value.
        /// </summary>
        public static uint PptRgbToArgb(int rgb)
        {
            // Inverse of ToPptRgb: bits above the lowest 24 are ignored and alpha is always 0xFF,
            // so 0x0080FF comes back as 0xFFFF8000.
            uint r = (uint)rgb & 0xFF;
            uint g = ((uint)rgb >> 8) & 0xFF;
            uint b = ((uint)rgb >> 16) & 0xFF;
            return 0xFF000000 | (r << 16) | (g << 8) | b;
        }

        /// <summary>
        /// Parses a colour like "#RRGGBB" or "RRGGBB".
        /// </summary>
        public static Color Parse(string hex, string name)
        {
            // TrimStart removes every leading '#', and the rest is read as hex; text that is not
            // hex throws from uint.Parse.
            uint rgb = uint.Parse(hex.TrimStart('#'), NumberStyles.HexNumber, CultureInfo.InvariantCulture);
            // Only the low 24 bits are kept and alpha is forced opaque, so "80FF4010" yields
            // 0xFFFF4010.
            return new Color(0xFF000000 | (rgb & 0xFFFFFF), name);
        }

        public static Color FromArgb(int argb)
        {
            return new Color((uint)argb);
        }

        public static Color FromHsl(double h, double s, double l)
        {
            return new Color(HslToArgb(h, s, l));
        }

        /// <summary>
        /// Both conversions keep all four channels; the name is not carried over, and a colour made
        /// from System.Drawing.Color has none.
        /// </summary>
        public static implicit operator System.Drawing.Color(Color color)
        {
            return System.Drawing.Color.FromArgb((int)color.ARGB);
        }

        public static implicit operator Color(System.Drawing.Color color)
        {
            return new Color((uint)color.ToArgb());
        }

        public virtual void Apply(ColorFormat colorFormat)
        {
            colorFormat.RGB = ToPptRgb();
        }

        public virtual void Apply(PP.ColorFormat colorFormat)
        {
            colorFormat.RGB = ToPptRgb();
        }

        public virtual void Apply(FillFormat fill)
        {
            // The fill is made visible, solid and fully opaque before its foreground colour is
            // set, so it ends up as a plain fill of this colour.
            fill.Visible = MsoTriState.msoTrue;
            fill.Solid();
            fill.Transparency = 0;
            Apply(fill.ForeColor);
        }

        public virtual void Apply(PP.FillFormat fill)
        {
            fill.Visible = MsoTriState.msoTrue;
            fill.Solid();
            fill.Transparency = 0;
            Apply(fill.ForeColor);
        }

        public virtual void Apply(PP.LineFormat line)
        {
            line.Visible = MsoTriState.msoTrue;
            Apply(line.ForeColor);
        }

        public virtual bool Compare(ColorFormat colorFormat)
        {
            // A theme colour never counts as equal, even when its current RGB matches.
            return colorFormat.ObjectThemeColor == MsoThemeColorIndex.msoNotThemeColor && colorFormat.RGB == ToPptRgb();
        }

        public virtual bool Compare(PP.ColorFormat colorFormat)
        {
            return colorFormat.ObjectThemeColor == MsoThemeColorIndex.msoNotThemeColor && colorFormat.RGB == ToPptRgb();
        }

        protected static uint HslToArgb(double h, double s, double l)
        {
            double r = l;
            double g = l;
            double b = l;
            if (s > 0)
            {
                // q and p bound the channel values, and each channel reads HueToRgb at the hue
                // shifted by a third. For pure red (0, 1, 0.5): q = 1, p = 0; red at t = 1/3 gives
                // 1, green at t = 0 gives 0, blue at -1/3 wraps to 2/3 and gives 0, so the result
                // is 0xFFFF0000.
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
                double p = 2 * l - q;
                r = HueToRgb(p, q, h + 1d / 3);
                g = HueToRgb(p, q, h);
                b = HueToRgb(p, q, h - 1d / 3);
            }
            return 0xFF000000 | ((uint)Math.Round(r * 255) << 16) | ((uint)Math.Round(g * 255) << 8) | (uint)Math.Round(b * 255);
        }

        private static double HueToRgb(double p, double q, double t)
        {
            // Wraps t into 0 to 1 once, which covers the shifts of a third applied to a hue in 0
            // to 1.
            if (t < 0)
            {
                t += 1;
            }
            if (t > 1)
            {
                t -= 1;
            }
            if (t < 1d / 6)
            {
                return p + (q - p) * 6 * t;
            }
            if (t < 1d / 2)
            {
                return q;
            }
            if (t < 2d / 3)
            {
                return p + (q - p) * (2d / 3 - t) * 6;
            }
            return p;
        }

        /// <summary>
        /// With pure red, max is 1 and min is 0, so l = 0.5, s = 1 and h = 0.
        /// </summary>
        private Tuple<double, double, double> ToHsl()
        {
            double r = R / 255d;
            double g = G / 255d;
            double b = B / 255d;
            double max = Math.Max(r, Math.Max(g, b));
            double min = Math.Min(r, Math.Min(g, b));
            double h = 0;
            double s = 0;
            double l = (max + min) / 2;
            // For greys, max equals min, so hue and saturation stay 0 and d is never divided by.
            if (max != min)
            {
                double d = max - min;
                s = l > 0.5 ? d / (2 - max - min) : d / (max + min);
                if (max == r)
                {
                    // Hue counts sixths from the largest channel (red at 0, green at 2, blue at
                    // 4). Adding 6 keeps a red hue with blue above green positive, and the
                    // division by 6 scales it to 0 to 1.
                    h = (g - b) / d + (g < b ? 6 : 0);
                }
                else if (max == g)
                {
                    h = (b - r) / d + 2;
                }
                else
                {
                    h = (r - g) / d + 4;
                }
                h /= 6;
            }
            return Tuple.Create(h, s, l);
        }
    }
}
