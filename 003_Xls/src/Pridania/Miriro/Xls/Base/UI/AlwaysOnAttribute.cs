/*
 * A marker attribute with no data, allowed at most once per class.
 */
using System;

namespace Pridania.Miriro.Xls.Base.UI
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = false)]
    public class AlwaysOnAttribute : Attribute
    {
    }
}
