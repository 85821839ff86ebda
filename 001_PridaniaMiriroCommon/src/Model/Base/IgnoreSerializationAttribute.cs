/*
 * Marker attribute, allowed once per property; it carries no data.
 */
using System;

namespace Pridania.Miriro.Common.Model.Base
{
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public class IgnoreSerializationAttribute : Attribute
    {
    }
}
