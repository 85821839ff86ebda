// Stand-in for the shared Office object model (Microsoft.Office.Core): holds in memory what the add-in sets and reads back.
using System;
using System.Reflection;

namespace Microsoft.Office.Core
{
    // Copies the stored values of one stand-in format object onto another of the same type (used for copy/paste).
    internal static class StateCopier
    {
        public static void Copy(object source, object target)
        {
            if (source == null || target == null || source.GetType() != target.GetType())
            {
                return;
            }
            foreach (PropertyInfo property in source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (property.GetIndexParameters().Length > 0 || property.Name == "Parent" || property.Name == "Application")
                {
                    continue;
                }
                Type type = property.PropertyType;
                if (type.IsValueType || type == typeof(string))
                {
                    MethodInfo setter = property.GetSetMethod(true);
                    if (setter != null)
                    {
                        setter.Invoke(target, new[] { property.GetValue(source) });
                    }
                }
                else if (type.IsClass && type.Namespace != null && type.Namespace.StartsWith("Microsoft.Office", StringComparison.Ordinal))
                {
                    Copy(property.GetValue(source), property.GetValue(target));
                }
            }
        }
    }
}
