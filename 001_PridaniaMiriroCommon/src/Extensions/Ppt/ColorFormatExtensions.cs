/*
 * Extensions on the PowerPoint ColorFormat: two checks for the RGB colour type, and a scheme
 * colour reader that goes through a second COM interface declaration. SchemeColor casts the format
 * through object to ColorFormatBypass, which carries the ColorFormat interface GUID and dispatch
 * IDs, reads SchemeColor as an untyped object and converts it to PpColorSchemeIndex itself.
 */
using System.Reflection;
using System.Runtime.InteropServices;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;
using ColorFormat = Microsoft.Office.Interop.PowerPoint.ColorFormat;

namespace Pridania.Miriro.Common.Extensions.Ppt
{
    /// <summary>Helper class for ColorFormat obscure stuff.</summary>
    public static class ColorFormatExtensions
    {
        /// <summary>Gets the color that is assigned to the specified placeholder in the
        /// color scheme of the current slide's slide master.</summary>
        /// <param name="format"></param>
        /// <returns>Placeholder color.</returns>
        public static PpColorSchemeIndex SchemeColor(this ColorFormat format)
        {
            // The default enum value (0) is returned when the property read gives null.
            PpColorSchemeIndex index = new PpColorSchemeIndex();
            object value = ((ColorFormatBypass)(object)format).SafePropertyGet<object>("SchemeColor");
            if (value != null)
            {
                index = (PpColorSchemeIndex)value;
            }
            return index;
        }

        public static bool IsRgbType(this ColorFormat format)
        {
            return format.Type == MsoColorType.msoColorTypeRGB;
        }

        /// <summary>
        /// Compares the packed RGB integer exactly, for example 255 for pure red, and only when the
        /// colour type is RGB.
        /// </summary>
        public static bool IsRgbType(this ColorFormat format, int color)
        {
            return format.Type == MsoColorType.msoColorTypeRGB && format.RGB == color;
        }

        // Angepasste Microsoft.Office.Interop.PowerPoint.ColorFormat Klasse,
        // da die Ursprüngliche einen Cast-Fehler wirft.
        [Guid("91493452-5A91-11CF-8700-00AA0060263B")]
        [TypeLibType(TypeLibTypeFlags.FDual | TypeLibTypeFlags.FNonExtensible | TypeLibTypeFlags.FDispatchable)]
        [DefaultMember("RGB")]
        public interface ColorFormatBypass
        {
            // Properties
            [DispId(2001)]
            object Application { get; }
            [DispId(105)]
            float Brightness { get; set; }
            [DispId(2002)]
            int Creator { get; }
            [DispId(104)]
            MsoThemeColorIndex ObjectThemeColor { get; set; }
            [DispId(1)]
            object Parent { get; }
            [DispId(0), ComAliasName("Microsoft.Office.Core.MsoRGBType")]
            int RGB { get; set; }
            /// <summary>
            /// Declared as object rather than PpColorSchemeIndex; the SchemeColor extension does
            /// the conversion to the enum.
            /// </summary>
            [DispId(2003)]
            object SchemeColor { get; set; }
            [DispId(103)]
            float TintAndShade { get; set; }
            [DispId(101)]
            MsoColorType Type { get; }
        }
    }
}
