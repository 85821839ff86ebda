using System.Linq;
using Pridania.Miriro.Common.Model.Base;

namespace Pridania.Miriro.Ppt.Components.TableDesigner.Model.Extensions
{
    /// <summary>
    /// Tests for the filters that pick the style properties a table shape takes or compares.
    /// </summary>
    public static class ModelPropertiesExtensions
    {
        /// <summary>
        /// True when the properties are a <typeparamref name="T1"/> held by a <typeparamref name="T2"/>.
        /// </summary>
        public static bool ModelTypeIs<T1, T2>(this ModelProperties properties)
        {
            return properties is T1 && properties.Parent is T2;
        }

        public static bool ModelTypeIs<T1, T2, T3>(this ModelProperties properties)
        {
            return properties.ModelTypeIs<T1, T2>() && properties.Parent.Parent is T3;
        }

        public static bool ModelTypeIs<T1, T2, T3, T4>(this ModelProperties properties)
        {
            return properties.ModelTypeIs<T1, T2, T3>() && properties.Parent.Parent.Parent is T4;
        }

        /// <summary>
        /// True when the property name is one of the given names.
        /// </summary>
        public static bool NameIs(this ModelProperties properties, string name, params string[] names)
        {
            return names.Contains(name);
        }
    }
}
