/*
 * Holds a response's values in a name-keyed dictionary and moves them to and from XML, with
 * symmetric encryption per property. Reflection finds the public properties marked with
 * ResponseCommunicationAttribute. Their names serve both as the XML child element names and as the
 * dictionary keys that derived getters read through Value or ReferenceValue. FromXElement fills
 * the dictionary from an element named after the runtime type and decrypts children that carry the
 * Value="Converted" marker. ToXElement writes the same shape back, encrypting Encrypted-mode
 * properties when an encryption service is given. Child objects made by TagValue live in a
 * separate map that Clone copies but XML conversion ignores.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Extensions;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public class DataResponseObject : INotifyPropertyChanged
    {
        /// <summary>
        /// Per-instance cache of the marked properties paired with their attribute, filled on first
        /// use by GetAttributes.
        /// </summary>
        KeyValuePair<PropertyInfo, ResponseCommunicationAttribute>[] _attributes;
        protected Dictionary<string, object> _dictionary;
        /// <summary>
        /// Named child objects created lazily by TagValue; stays null until the first call.
        /// </summary>
        Dictionary<string, DataResponseObject> _childs;

        /// <summary>
        /// Every constructor and Setup point this at _dictionary; Values exposes it as a read-only
        /// sequence.
        /// </summary>
        private IEnumerable<KeyValuePair<string, object>> _values { get; set; }

        /// <summary>
        /// string properties object
        /// </summary>
        protected IEnumerable<KeyValuePair<string, object>> Values
        {
            get { return _values; }
        }

        public DataResponseObject()
        {
            _dictionary = new Dictionary<string, object>();
            _values = _dictionary;
        }

        /// <summary>
        /// FromXElement runs before _values is assigned, so an override that reads Values during
        /// parsing sees null.
        /// </summary>
        public DataResponseObject(XElement element, SymetricDecryptionService decryption)
        {
            _dictionary = new Dictionary<string, object>();
            FromXElement(element, decryption);
            _values = _dictionary;
        }

        /// <summary>
        /// Clone calls this constructor through reflection. Each pair passes through
        /// InititialSetPass, so a derived class can drop entries, and a repeated key throws
        /// ArgumentException from Dictionary.Add.
        /// </summary>
        public DataResponseObject(IEnumerable<KeyValuePair<string, object>> values)
        {
            if (values == null)
            {
                throw new ArgumentNullException(nameof(values));
            }

            _dictionary = new Dictionary<string, object>();
            foreach (var pair in values)
            {
                if (InititialSetPass(pair))
                {
                    _dictionary.Add(pair.Key, pair.Value);
                }
            }
            _values = _dictionary;
        }

        public event PropertyChangedEventHandler PropertyChanged;


        /// <summary>
        /// Returns the child stored under name, creating it with T's parameterless constructor on
        /// the first request. A later call with the same name but an incompatible T throws
        /// InvalidCastException.
        /// </summary>
        public T TagValue<T>(string name) where T : DataResponseObject
        {
            T result = default(T);

            if (_childs == null) _childs = new Dictionary<string, DataResponseObject>();

            if (_childs.ContainsKey(name))
            {
                result = (T)_childs[name];
            }
            else
            {
                result = (T)Activator.CreateInstance(typeof(T));
                _childs.Add(name, result);
            }
            return result;
        }

        public T Clone<T>() where T : DataResponseObject
        {
            return Clone() as T;
        }

        /// <summary>
        /// Child objects are cloned recursively, but top-level values are copied into a new
        /// dictionary by reference, so a byte[] value is shared with the source. The runtime type
        /// needs a public constructor taking the value sequence, otherwise Activator throws
        /// MissingMethodException.
        /// </summary>
        public DataResponseObject Clone()
        {
            var sourceValues = AllValues();
            var childs = new Dictionary<string, DataResponseObject>();
            if (_childs != null)
            {
                foreach (var child in _childs)
                {
                    childs.Add(child.Key, child.Value.Clone());
                }
            }

            var result = (DataResponseObject)Activator.CreateInstance(GetType(), new object[] { sourceValues });
            // Children are attached after construction because the value-sequence constructor does
            // not receive them.
            result._childs = childs;
            return result;
        }


        /// <summary>
        /// Replaces all values, then raises PropertyChanged once per incoming key, so listeners
        /// only see the complete new state. A duplicate key throws after the old values are already
        /// cleared, and keys that were dropped but not re-supplied raise no event.
        /// </summary>
        public void Setup(IEnumerable<KeyValuePair<string, object>> values)
        {
            _dictionary.Clear();
            foreach (var pair in values)
            {
                _dictionary.Add(pair.Key, pair.Value);
            }
            _values = _dictionary;
            foreach (var pair in values)
            {
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(pair.Key));
            }
        }

        private KeyValuePair<PropertyInfo, ResponseCommunicationAttribute>[] GetAttributes()
        {
            if (_attributes == null)
            {
                _attributes = _GetAttributes();
            }
            return _attributes;
        }

        /// <summary>
        /// The root element's name must equal the runtime type name, and decryption must be
        /// non-null whenever a child carries the Converted marker. Children with no matching marked
        /// property are skipped, and a repeated child name throws from Dictionary.Add.
        /// </summary>
        protected virtual void FromXElement(XElement element, SymetricDecryptionService decryption = null)
        {
            if (element.Name != GetType().Name)
            {
                throw new FormatException($"Error setting XElement to {GetType().Name} Request. Unexpected element name - {element.Name}");
            }
            _dictionary.Clear();
            var converter = new TypeConverterService();
            var attributes = GetAttributes();
            foreach (var node in element.Elements())
            {
                var pair = attributes.FirstOrDefault(a => a.Key.Name == node.Name.LocalName);
                if (pair.Key != null)
                {
                    // The mode comes from the marker on the incoming node, not from the property's
                    // attribute, so a plain node for an Encrypted property is read as plain text.
                    if (GetMode(node) == ResponseCommunicationMode.Encrypted)
                    {
                        // byte[] values are decrypted straight to bytes. Other types are decrypted
                        // to text, UTF-16 by the service's default, and parsed with invariant
                        // culture, e.g. "42" for an int property gives 42.
                        if (pair.Key.PropertyType == typeof(byte[]))
                        {
                            var bytes = decryption.DecryptBase64TextToBytes(node.Value);
                            _dictionary.Add(node.Name.LocalName, bytes);
                        }
                        else
                        {
                            var typeConverter = converter.Converter(pair.Key.PropertyType);
                            var text = decryption.DecryptBase64Text(node.Value);
                            var value = typeConverter.ConvertFromInvariantString(text);
                            _dictionary.Add(node.Name.LocalName, value);
                        }
                    }
                    else
                    {
                        if (pair.Key.PropertyType == typeof(byte[]))
                        {
                            // Unencrypted byte[] values arrive as plain Base64.
                            var bytes = Convert.FromBase64String(node.Value);
                            _dictionary.Add(node.Name.LocalName, bytes);
                        }
                        else
                        {
                            var typeConverter = converter.Converter(pair.Key.PropertyType);
                            var value = typeConverter.ConvertFromInvariantString(node.Value);
                            _dictionary.Add(node.Name.LocalName, value);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Walks the marked properties in reflection order and writes one child per non-null value;
        /// missing or null values produce no element. A value is encrypted only when its mode is
        /// Encrypted and encryption is supplied, otherwise it is written in clear.
        /// </summary>
        public virtual XElement ToXElement(SymetricEncryptionService encryption = null)
        {
            var result = new XElement(GetType().Name);
            var converter = new TypeConverterService();
            foreach (var i in GetAttributes())
            {
                if (_dictionary.ContainsKey(i.Key.Name) && _dictionary[i.Key.Name] != null)
                {
                    if (i.Value.Mode == ResponseCommunicationMode.Encrypted && encryption != null)
                    {
                        if (i.Key.PropertyType == typeof(byte[]))
                        {
                            // byte[]
                            var bytes = (byte[])_dictionary[i.Key.Name];
                            var r = encryption.EncryptBytesToBase64String(bytes);
                            // The Value="Converted" attribute is what GetMode looks for when
                            // reading, telling FromXElement to decrypt this node.
                            var node = new XElement(i.Key.Name, new XAttribute("Value", "Converted"));
                            node.Value = r;
                            result.Add(node);
                        }
                        else
                        {
                            var typeConverter = converter.Converter(i.Key.PropertyType);
                            // Non-byte values become invariant text first and are then encrypted,
                            // so the reader must decrypt and then parse.
                            var text = typeConverter.ConvertToInvariantString(_dictionary[i.Key.Name]);
                            var r = encryption.EncryptTextToBase64String(text);
                            var node = new XElement(i.Key.Name, new XAttribute("Value", "Converted"));
                            node.Value = r;
                            result.Add(node);
                        }
                    }
                    else
                    {
                        if (i.Key.PropertyType == typeof(byte[]))
                        {
                            var bytes = (byte[])_dictionary[i.Key.Name];
                            result.Add(new XElement(i.Key.Name, Convert.ToBase64String(bytes)));
                        }
                        else
                        {
                            var typeConverter = converter.Converter(i.Key.PropertyType);
                            var value = typeConverter.ConvertToInvariantString(_dictionary[i.Key.Name]);
                            result.Add(new XElement(i.Key.Name, value));
                        }
                    }
                }
            }
            return result;
        }

        public virtual string ToXmlString(SymetricEncryptionService encryption = null)
        {
            // Produces compact single-line XML with no indentation.
            return ToXElement(encryption).ToString(SaveOptions.DisableFormatting);
        }

        /// <summary>
        /// Returns a snapshot in a new dictionary, so later changes to this object do not show in
        /// it, though reference values such as arrays stay shared.
        /// </summary>
        public IEnumerable<KeyValuePair<string, object>> AllValues()
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (var value in Values)
            {
                result.Add(value.Key, value.Value);
            }
            return result;
        }

        /// <summary>
        /// Throws ArgumentException if name is already present.
        /// </summary>
        protected void AddValue(string name, object value)
        {
            _dictionary.Add(name, value);
        }

        #region Получение значений по имени. 

        /// <summary>
        /// Does a linear search by key, with the key defaulting to the calling member's name. A
        /// missing or null value gives default(T), and a stored value of another type throws
        /// InvalidCastException.
        /// </summary>
        protected T Value<T>([CallerMemberName] string name = "")
        {
            var value = Values.FirstOrDefault(a => a.Key == name).Value;
            if (value != null)
            {
                return (T)value;
            }
            return default(T);
        }

        /// <summary>
        /// Works like Value but uses an as cast, so a stored value of the wrong type yields null
        /// instead of an exception.
        /// </summary>
        protected T ReferenceValue<T>([CallerMemberName] string name = "") where T: class
        {
            var value = Values.FirstOrDefault(a => a.Key == name).Value;
            if (value != null)
            {
                return value as T;
            }
            return null;
        }

        #endregion

        /// <summary>
        /// Filter hook for the value-sequence constructor; the base keeps every pair.
        /// </summary>
        protected virtual bool InititialSetPass(KeyValuePair<string, object> pair)
        {
            return true;
        }

        private KeyValuePair<PropertyInfo, ResponseCommunicationAttribute>[] _GetAttributes()
        {
            var attributes = new Dictionary<PropertyInfo, ResponseCommunicationAttribute>();
            var attributeType = typeof(ResponseCommunicationAttribute);
            // Only public instance properties with the attribute become XML fields, and their
            // declared names must match the element names exactly.
            var properties = GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(a => a.CustomAttributes.Any(b => b.AttributeType == attributeType)).ToList();
            foreach (var property in properties)
            {
                var attr = property.GetCustomAttribute(attributeType) as ResponseCommunicationAttribute;
                attributes.Add(property, attr);
            }
            return attributes.ToArray();
        }

        private ResponseCommunicationMode GetMode(XElement a)
        {
            var mode = ResponseCommunicationMode.Default;
            // Any node whose Value attribute equals Converted is treated as encrypted; all others
            // are plain.
            if (a.Attributes().FirstOrDefault(d => d.Name == "Value" && d.Value == "Converted") != null)
            {
                mode = ResponseCommunicationMode.Encrypted;
            }
            return mode;
        }
    }
}
