/*
 * Builds a lookup from each standard Windows Forms cursor to the name of the Cursors property
 * returning it, found by reflection over public static Cursor-typed properties when the property
 * is first initialized.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

namespace Pridania.Miriro.Common.Extensions
{
    public static class CursorExtensions
    {
        /// <summary>
        /// Die Standard-Mauszeiger mit ihrem Namen in <see cref="System.Windows.Forms.Cursors"/>
        /// </summary>
        public static Dictionary<Cursor, string> Cursors { get; } = typeof(System.Windows.Forms.Cursors)
            .GetProperties(BindingFlags.Public | BindingFlags.Static)
            .Where(p => p.PropertyType == typeof(Cursor))
            .ToDictionary(p => (Cursor)p.GetValue(null), p => p.Name);
    }
}
