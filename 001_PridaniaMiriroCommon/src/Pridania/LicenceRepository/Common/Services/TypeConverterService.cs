/*
 * Finds and caches a TypeConverter per type for turning values into and out of invariant strings.
 * Lookup tries a TypeConverterAttribute declared directly on the type, then ArrayConverter for
 * byte[], then TypeDescriptor's converter. Each result is kept in a per-instance dictionary, so
 * reusing one service avoids repeating the reflection.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;

namespace Pridania.LicenceRepository.Common.Services
{
    public class TypeConverterService
    {
        private Dictionary<Type, TypeConverter> _converters = new Dictionary<Type, TypeConverter>();

        public TypeConverterService()
        {

        }

        public TypeConverter Converter(Type type)
        {
            if (_converters.ContainsKey(type))
            {
                return _converters[type];
            }
            else
            {
                var attrType = typeof(TypeConverterAttribute);

                // Only attributes on the type itself count, since inherit is false. If the named
                // converter type cannot be loaded or is not a TypeConverter, lookup falls through
                // to the later steps.
                var attrib = type.GetCustomAttributes(attrType, false).OfType<TypeConverterAttribute>().FirstOrDefault();
                if (attrib != null)
                {
                    var converterType = Type.GetType(attrib.ConverterTypeName, false);
                    if (converterType != null && typeof(TypeConverter).IsAssignableFrom(converterType))
                    {
                        var attributeConverter = (TypeConverter)Activator.CreateInstance(converterType);
                        _converters[type] = attributeConverter;
                        return attributeConverter;
                    }
                }

                if (type == typeof(byte[]))
                {
                    return Converter<ArrayConverter>(type);
                }

                // TypeDescriptor also consults TypeConverterAttribute, including inherited ones,
                // so a type skipped above can still resolve here.
                var defaultConverter = TypeDescriptor.GetConverter(type);
                if (defaultConverter != null)
                {
                    _converters[type] = defaultConverter;
                    return defaultConverter;
                }

                throw new NotSupportedException($"No TypeConverter found for type - {type.FullName}");
            }
        }

        private TypeConverter Converter<T>() where T : TypeConverter
        {
            return Converter<T>(typeof(T));
        }

        private TypeConverter CreateConverter<T>(Type a) where T : TypeConverter
        {
            var converter = Activator.CreateInstance<T>();
            _converters[a] = converter;
            return converter;
        }

        /// <summary>
        /// Returns the cached converter for a if one exists, otherwise creates a T with its
        /// parameterless constructor and caches it under a.
        /// </summary>
        private TypeConverter Converter<T>(Type a) where T : TypeConverter
        {
            if (_converters.ContainsKey(a))
            {
                return _converters[a];
            }
            return CreateConverter<T>(a);
        }
    }
}
