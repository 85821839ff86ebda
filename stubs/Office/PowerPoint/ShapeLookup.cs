// Stand-in for the PowerPoint object model (Microsoft.Office.Interop.PowerPoint): holds in memory what the add-in sets and reads back.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Microsoft.Office.Interop.PowerPoint
{
    // Resolves the VARIANT indexes Office collections take: a 1-based number, a name, or an array of them.
    internal static class ShapeLookup
    {
        public static Shape Find(IList<Shape> items, object index)
        {
            if (index is string name)
            {
                return items.FirstOrDefault(a => a.Name == name)
                    ?? throw new ArgumentException("Item " + name + " not found in the collection.");
            }
            int position = Convert.ToInt32(index);
            if (position < 1 || position > items.Count)
            {
                throw new ArgumentOutOfRangeException(nameof(index), "Index out of bounds.");
            }
            return items[position - 1];
        }

        public static List<Shape> Select(IList<Shape> items, object index)
        {
            if (index == null || index == Type.Missing || index is Missing)
            {
                return items.ToList();
            }
            if (index is IEnumerable many && !(index is string))
            {
                return many.Cast<object>().Select(a => Find(items, a)).ToList();
            }
            return new List<Shape> { Find(items, index) };
        }
    }
}
