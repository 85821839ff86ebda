using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.PowerPoint;

namespace Pridania.Miriro.Common.Model.MsOffice
{
    public static class PlaceholdersExtensions
    {
        /// <summary>
        /// The placeholder shapes one after the other.
        /// </summary>
        public static IEnumerable<Shape> ToEnumerable(this Placeholders placeholders)
        {
            return placeholders.Cast<Shape>();
        }
    }
}
