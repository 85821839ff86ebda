using System.Globalization;

namespace Pridania.Miriro.Common.Extensions
{
    public static class BooleanExtensions
    {
        public static string ToInvariantString(this bool value)
        {
            return value.ToString(CultureInfo.InvariantCulture);
        }

        public static string ToInvariantString(this bool? value)
        {
            return value.HasValue ? value.Value.ToInvariantString() : string.Empty;
        }

        public static bool FromInvariantString(this string invariant, bool faulty)
        {
            bool value;
            return bool.TryParse(invariant, out value) ? value : faulty;
        }

        /// <summary>
        /// Ein leerer Text ist null (nicht gesetzt), sonst der Wert oder <paramref name="faulty"/>
        /// </summary>
        public static bool? FromInvariantNullableString(this string invariant, bool? faulty)
        {
            return string.IsNullOrEmpty(invariant) ? null : (bool?)invariant.FromInvariantString(faulty ?? false);
        }

        /// <summary>
        /// True, wenn kein Ergebnis vorliegt oder es true ist
        /// </summary>
        public static bool NullOrTrue(this bool? value)
        {
            return value ?? true;
        }
    }
}
