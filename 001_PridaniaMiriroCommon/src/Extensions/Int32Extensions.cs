/*
 * Reads ints from XML child elements or strings, falling back to a caller-supplied default, and
 * formats ints and OLE color values.
 */
using System;
using System.Xml.Linq;

namespace Pridania.Miriro.Common.Extensions
{
    public static class Int32Extensions
    {
        public static int FromInvariantString(this XElement element, string name, int faulty)
        {
            int result = faulty;
            if (element?.Element(name) != null)
            {
                var text = element.Element(name).Value;
                int value = 0;
                // int.TryParse here uses the current culture; text such as "abc", or a number
                // outside the int range, leaves faulty as the result.
                if (int.TryParse(text, out value))
                {
                    result = value;
                }
            }
            return result;
        }

        /// <summary>
        /// This is not an extension method, so it is called as
        /// Int32Extensions.FromInvariantString(text, faulty); null or unparsable input returns
        /// faulty.
        /// </summary>
        public static int FromInvariantString(string invariant, int faulty)
        {
            int result = faulty;
            int value = 0;
            if(int.TryParse(invariant, out value))
            {
                result = value;
            }
            return result;
        }

        public static string ToInvariantString(this int value)
        {
            return new System.ComponentModel.Int32Converter().ConvertToInvariantString(value);
        }

        public static System.Windows.Media.Color ToMediaColor(this Int32 value)
        {
            // FromOle treats the low byte as red, so a value of 255 yields red before the
            // conversion to a WPF color.
            return System.Drawing.ColorTranslator.FromOle(value).ToMediaColor();
        }
    }
}
