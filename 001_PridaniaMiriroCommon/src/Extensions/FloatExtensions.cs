using System;
using System.Globalization;
using System.Xml.Linq;
using Pridania.Miriro.Common.Extensions.Ppt;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Extensions
{
    public static class FloatExtensions
    {
        /// <summary>
        /// LCID 1033 is en-US, so ToString and Parse here always use "." as decimal separator,
        /// whatever the machine culture.
        /// </summary>
        private static CultureInfo invCulture = new CultureInfo(1033);

        /// <summary>
        /// Rundet die float auf die Nachkommastellen für Shape Koordinaten
        /// - Dies ist notwendig für Double Werte, z.B. bei Umrechnungen
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static float Round(this float number)
        {
            // Uses the precision in RoundConstants.ShapeCoordinates.
            return Round(number, RoundConstants.ShapeCoordinates);
        }

        /// <summary>
        /// Rundet die float auf die gegebenen Nachkommastellen
        /// - Dies ist notwendig für Double Werte, z.B. bei Umrechnungen
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static float Round(this float number, int decimals)
        {
            float returnValue = 0;

            // Values whose en-US text starts with StringExtensions.NaN, ignoring case, are cut off
            // as text instead of going through Math.Round.
            if (IsStartsWithNaNOrEmpty(number))
            {
                returnValue = StringToFloatWithMaximumDecimialDigits(number, decimals);
            }
            else
            {
                // The float is widened to double. decimals must be 0 to 15 or Math.Round throws.
                // Midpoints round to even, e.g. 0.125f with 2 decimals gives 0.12.
                returnValue = (float)Math.Round(number, decimals);
            }
            return returnValue;
        }

        /// <summary>
        /// Rechnet Zentimeter in Points
        /// Distance(cm) * 72 (Standard pixel per inch) / 2,54 (cm pro inch)
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static float CentimeterToPoints(this float number)
        {
            // 72 points per inch / 2.54 cm per inch = 28.346457, so 2.54 cm gives 72 pt.
            return number * 28.346457F; //My measurements
        }

        /// <summary>
        /// Rechnet Points in Zentimeter
        /// </summary>
        /// <param name="number"></param>
        /// <returns></returns>
        public static float PointsToCentimeter(this float number)
        {
            // Inverse of CentimeterToPoints: 72 pt gives 2.54 cm.
            return number / 28.346457F; //My measurements
        }

        /// <summary>
        /// Prüft ob die gegebene float mit NaN beginnt
        /// </summary>
        /// <param name="stringValue"></param>
        /// <returns></returns>
        private static bool IsStartsWithNaNOrEmpty(float number)
        {
            bool returnValue = false;
            if (number.ToString(invCulture).StartsWith(StringExtensions.NaN, StringComparison.InvariantCultureIgnoreCase))
            {
                returnValue = true;
            }

            return returnValue;
        }

        /// <summary>
        /// Wandelt ein Float in einen String wandelt, wenn es trotzdem NaN ist, prüft es mit NaN Tests
        /// </summary>
        /// <param name="floatValue"></param>
        /// <returns></returns>
        private static float StringToFloatWithMaximumDecimialDigits(float number, int decimals)
        {
            float returnValue = 0;

            // In en-US the currency decimal separator is ".", the same as the number separator
            // used by ToString.
            var splitDecimal = number
                .ToString(invCulture)
                .Split(new[] { invCulture.NumberFormat.CurrencyDecimalSeparator },
                    StringSplitOptions.RemoveEmptyEntries);

            // A single part means the text has no decimal separator.
            if (splitDecimal.Length == 1)
            {
                //Ohne Komma
                returnValue = float.Parse(splitDecimal[0].ToString(), invCulture);
            }
            else
            {
                string secondPart = splitDecimal[1].ToString();
                if (secondPart.Length > 4)
                {
                    // Keeps at most four fraction digits, cut off rather than rounded, e.g.
                    // "1.23456" becomes "1.2345".
                    secondPart = secondPart.Substring(0, 4);
                }

                returnValue = float.Parse($"{splitDecimal[0]}{invCulture.NumberFormat.CurrencyDecimalSeparator}{secondPart}", invCulture);
            }
            return returnValue;
        }

        /// <summary>
        /// Returns faulty when element is null or has no child called name. result is only
        /// overwritten after a successful conversion.
        /// </summary>
        public static float FromInvariantString(this XElement element, string name, float faulty)
        {
            var result = faulty;
            if (element?.Element(name) != null)
            {
                var text = element.Element(name).Value;
                Execute.Call(() =>
                {
                    var converter = new System.ComponentModel.DoubleConverter();
                    double value = (double)converter.ConvertFromInvariantString(text);
                    result = (float)value;
                }, Execute.CatchMode.CatchDoNothing);
            }
            return result;
        }

        public static float FromInvariantString(this string invariant, float faulty)
        {
            var result = faulty;

            float value;
            // Invariant parsing with thousands separators allowed, so "1,234.5" gives 1234.5. Text
            // that does not parse leaves faulty.
            if (float.TryParse(invariant, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out value))
            {
                result = value;
            }
            return result;
        }

        public static string ToInvariantString(this float value)
        {
            // The float is widened to double first, so the text shows the double value and can
            // carry more digits than the float was written with, as for 0.1f.
            return new System.ComponentModel.DoubleConverter().ConvertToInvariantString(value);
        }

        public static float SafeCast(this object value)
        {
            // Convert.ToSingle parses strings with the current culture. 0f is the value passed for
            // a failed conversion.
            return Execute.Call(() => Convert.ToSingle(value), 0f, Execute.CatchMode.CatchDoNothing);
        }

        public static float ValidateZeroOrAbove(this float number)
        {
            float result = number;
            // Negative values and zero both become 0. NaN fails the comparison and is returned
            // unchanged.
            if (result <= 0)
            {
                result = 0;
            }
            return result;
        }
    }
}
