using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Common.Extensions
{
    public static class SamePropertyValuesExtensions
    {
        /// <summary>
        /// True, wenn noch nicht verglichen wurde: kein Ergebnis oder <see cref="SamePropertyValues.NotProceed"/>
        /// </summary>
        public static bool IsNullOrNotProceed(this SamePropertyValues? value)
        {
            return value == null || value == SamePropertyValues.NotProceed;
        }
    }
}
