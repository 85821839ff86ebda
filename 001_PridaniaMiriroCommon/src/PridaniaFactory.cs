using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Pridania.Miriro.Common
{
    /// <summary>
    /// Holds the services of an add-in: one instance a type, created on first use or set by the add-in's start.
    /// An interface or abstract type is served by the class of a loaded assembly that implements it.
    /// </summary>
    public static class PridaniaFactory
    {
        private static readonly object _lock = new object();
        private static readonly Dictionary<Type, object> _instances = new Dictionary<Type, object>();
        private static readonly Dictionary<Type, Type> _implementations = new Dictionary<Type, Type>();

        /// <summary>
        /// Sets the instance that serves <typeparamref name="T"/>.
        /// </summary>
        public static void SetInstance<T>(T instance)
        {
            lock (_lock)
            {
                _instances[typeof(T)] = instance;
            }
        }

        /// <summary>
        /// Returns the instance of <typeparamref name="T"/>, created on first use.
        /// </summary>
        public static T GetInstance<T>()
        {
            return GetCreateInstance<T>();
        }

        /// <summary>
        /// Returns the instance of <typeparamref name="T"/>, created on first use with the given constructor arguments.
        /// </summary>
        public static T GetCreateInstance<T>(params object[] args)
        {
            lock (_lock)
            {
                if (!_instances.TryGetValue(typeof(T), out object instance))
                {
                    instance = CreateByType(typeof(T), args);
                    _instances[typeof(T)] = instance;
                }
                return (T)instance;
            }
        }

        /// <summary>
        /// Returns the instance of <typeparamref name="T"/> if there is one, else the default.
        /// </summary>
        public static T TryGetInstance<T>()
        {
            lock (_lock)
            {
                return _instances.TryGetValue(typeof(T), out object instance) ? (T)instance : default(T);
            }
        }

        /// <summary>
        /// Creates a new instance of <typeparamref name="T"/>, not kept by the factory.
        /// </summary>
        public static T CreateInstance<T>(params object[] args)
        {
            return (T)CreateByType(typeof(T), args);
        }

        /// <summary>
        /// Creates a new instance of <paramref name="type"/>, a class that is a <typeparamref name="T"/>.
        /// </summary>
        public static T CreateInstance<T>(Type type)
        {
            return (T)Activator.CreateInstance(type, true);
        }

        /// <summary>
        /// Creates a new instance of the class that implements <typeparamref name="T"/>.
        /// </summary>
        public static T CreateByType<T>(params object[] args)
        {
            return (T)CreateByType(typeof(T), args);
        }

        /// <summary>
        /// Creates a new instance of the class that implements <paramref name="type"/>.
        /// </summary>
        public static object CreateByType(Type type, params object[] args)
        {
            Type implementation = Implementation(type);
            if (implementation == null)
            {
                throw new InvalidOperationException($"No class implements {type.FullName}.");
            }

            return Activator.CreateInstance(implementation, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, args ?? new object[0], null);
        }

        /// <summary>
        /// True if a loaded assembly holds a class that implements <paramref name="type"/>.
        /// </summary>
        public static bool IsLoaded(Type type)
        {
            return Implementation(type) != null;
        }

        private static Type Implementation(Type type)
        {
            if (!type.IsAbstract && !type.IsInterface)
            {
                return type;
            }

            lock (_lock)
            {
                if (!_implementations.TryGetValue(type, out Type implementation))
                {
                    implementation = AppDomain.CurrentDomain.GetAssemblies()
                        .Where(a => !a.IsDynamic)
                        .SelectMany(LoadableTypes)
                        .FirstOrDefault(t => Implements(type, t));
                    if (implementation != null)
                    {
                        _implementations[type] = implementation;
                    }
                }
                return implementation;
            }
        }

        private static bool Implements(Type type, Type candidate)
        {
            try
            {
                return candidate.IsClass && !candidate.IsAbstract && type.IsAssignableFrom(candidate);
            }
            catch (TypeLoadException)
            {
                // a class whose fields name types that can't be loaded can't serve
                return false;
            }
        }

        public static IEnumerable<Type> LoadableTypes(Assembly assembly)
        {
            try
            {
                return assembly.GetTypes();
            }
            catch (ReflectionTypeLoadException ex)
            {
                return ex.Types.Where(t => t != null);
            }
        }
    }
}
