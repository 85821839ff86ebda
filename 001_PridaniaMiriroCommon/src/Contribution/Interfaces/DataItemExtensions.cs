using System;
using Pridania.Miriro.Common.Contribution.Models;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Contribution.Interfaces
{
    public static class DataItemExtensions
    {
        /// <summary>
        /// The cell value as date: an Excel date (DateTime or its OLE number) or a date text; DateTime.MinValue when it is none.
        /// </summary>
        public static DateTime TryGetDateTimeValue(this DataItem item)
        {
            object value = item.ValueIncludeParent ?? item.Value2IncludeParent;
            DateTime result;
            if (value is DateTime)
            {
                result = (DateTime)value;
            }
            else if (value is double)
            {
                result = Execute.Call(() => DateTime.FromOADate((double)value), DateTime.MinValue, Execute.CatchMode.CatchDoNothing);
            }
            else if (!DateTime.TryParse(item.DisplayValue, out result))
            {
                result = DateTime.MinValue;
            }
            return result;
        }
    }
}
