using System;
using System.Linq;
using System.Reflection;

namespace Pridania.Miriro.Common.Extensions
{
    public static class AttributeExtensions
    {
        /// <summary>
        /// The first attribute of type <typeparamref name="T"/> on the member, or null
        /// </summary>
        public static T Attribute<T>(this MemberInfo member, bool inherit = true) where T : Attribute
        {
            return member.GetCustomAttributes(typeof(T), inherit).OfType<T>().FirstOrDefault();
        }

        public static bool HasAttribute<T>(this MemberInfo member, bool inherit = true) where T : Attribute
        {
            return member.IsDefined(typeof(T), inherit);
        }
    }
}
