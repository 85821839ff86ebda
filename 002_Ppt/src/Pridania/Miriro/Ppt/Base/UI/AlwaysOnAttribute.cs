/*
 * Marker attribute with no data, applied at most once to a class.
 */
using System;

namespace Pridania.Miriro.Ppt.Base.UI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AlwaysOnAttribute : Attribute
    {
        public AlwaysOnAttribute()
        {
        }
    }
}
