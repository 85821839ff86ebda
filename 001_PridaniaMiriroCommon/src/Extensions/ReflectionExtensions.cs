/*
 * Reflection helpers that instantiate every exported concrete type assignable to T, read a public
 * instance property by name with a fallback value, and convert a string to a runtime Type.
 * ChangeType dispatches to enum lookup by name, to nullable unwrapping, or to IConvertible
 * conversion under a cached en-US culture.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using Pridania.Miriro.Common.Utils;
using En = Pridania.Miriro.Common.Utils.NotLocalizedEnumerations;

namespace Pridania.Miriro.Common.Extensions
{
    public static class ReflectionExtensions
    {
        /// <summary>
        /// Interfaces and abstract classes are filtered out. Each remaining type is created with
        /// Activator.CreateInstance, which throws if the type has no public parameterless
        /// constructor.
        /// </summary>
        public static IEnumerable<T> ActivateAllTypes<T>(this Assembly assembly) where T : class
        {
            var result = new List<T>();
            foreach (var type in assembly
                .GetExportedTypes()
                .Where(a => typeof(T).IsAssignableFrom(a) && !a.IsAbstract))
            {
                var instance = (T) Activator.CreateInstance(type);
                result.Add(instance);
            }

            return result;
        }

        public static T SafePropertyGet<T>(this object target, string name)
        {
            return target.SafePropertyGet<T>(name, default(T));
        }

        /// <summary>
        /// Target and name are checked first and throw if missing. After that, the late-bound
        /// getter runs inside Execute.Call with faulty as the fallback, covering cases such as a
        /// missing property or a failed cast.
        /// </summary>
        public static T SafePropertyGet<T>(this object target, string name, T faulty)
        {
            if (target == null) throw new ArgumentNullException(nameof(target));
            if (string.IsNullOrWhiteSpace(name)) throw new ArgumentNullException(nameof(name));
            
            var result = Execute.Call(() => 
                (T) target.GetType().InvokeMember(name, BindingFlags.Instance | BindingFlags.GetProperty | BindingFlags.Public, null, target, null), 
                faulty, 
                Execute.CatchMode.CatchDoNothing);

            return result;
        }
        
        /// <summary>
        /// Nullable types are detected by their full name starting with System.Nullable.
        /// </summary>
        public static object ChangeType(this string value, Type targetType)
        {
            object result = null;

            if (targetType.IsEnum)
            {
                result = ToNonLocalizedEnumValue(targetType, value);
            }
            else if (targetType.FullName.StartsWith("System.Nullable", StringComparison.InvariantCultureIgnoreCase))
            {
                result = ToNullableValue(targetType, value);
            }
            else
            {
                result = ConvertValue(targetType, value);
            }

            return result;
        }

        /// <summary>
        /// Matches the string against enum member names case-sensitively, so "left" does not find a
        /// member named Left; no match gives null.
        /// </summary>
        private static object ToNonLocalizedEnumValue(Type targetType, string value)
        {
            object result = null;
            
            foreach (var enumValue in targetType.GetEnumValues())
            {
                if (enumValue.ToString() == value)
                {
                    result = enumValue;
                    break;
                }
            }
        
            return result;
        }
        
        /// <summary>
        /// Blank or whitespace input gives null; otherwise the string is converted to the single
        /// generic argument, so "42" for int? yields 42.
        /// </summary>
        private static object ToNullableValue(Type targetType, string value)
        {
            object result = null;

            if (!string.IsNullOrWhiteSpace(value))
            {
                result = ConvertValue(targetType.GenericTypeArguments.First(), value);
            }

            return result;
        }
        
        /// <summary>
        /// Only IConvertible targets are supported. Parsing uses en-US, so "1.5" becomes 1.5 for
        /// double whatever the thread culture.
        /// </summary>
        private static object ConvertValue(Type targetType, string value)
        {
            object result = null;

            if (targetType.GetInterfaces().Contains(typeof(IConvertible)))
            {
                result = Convert.ChangeType(value, targetType, EnInvariantCulture());
            }
            else
            {
                throw new NotSupportedException(ErrorMessages.Extensions.NonConvertibleType);
            }
            
            return result;
        }
        
        /// <summary>
        /// Created on first use and reused afterwards.
        /// </summary>
        private static CultureInfo _tempCulture;
        private static CultureInfo EnInvariantCulture()
        {
            if (_tempCulture == null)
            {
                _tempCulture = new CultureInfo("en-US");
            }

            return _tempCulture;
        }
    }
}
