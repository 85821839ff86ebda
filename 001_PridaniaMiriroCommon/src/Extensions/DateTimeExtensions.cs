using System;
using System.Globalization;

namespace Pridania.Miriro.Common.Extensions
{
    public static class DateTimeExtensions
    {
        /// <summary>
        /// Der aktuelle Zeitpunkt (UTC) im ISO 8601 Basisformat, z.B. "20240131T154500Z"; ohne Doppelpunkte, damit er in Dateinamen stehen kann
        /// </summary>
        public static string GetISO8601Timestamp()
        {
            return DateTime.UtcNow.ToString("yyyyMMdd'T'HHmmss'Z'", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Der Tag des Zeitpunkts, ohne Uhrzeit
        /// </summary>
        public static DateTime ToDay(this DateTime value)
        {
            return value.Date;
        }

        public static string ToInvariantString(this DateTime value)
        {
            return value.ToString("o", CultureInfo.InvariantCulture);
        }

        public static DateTime FromInvariantString(this string invariant, DateTime faulty)
        {
            DateTime value;
            return DateTime.TryParse(invariant, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out value) ? value : faulty;
        }
    }
}
