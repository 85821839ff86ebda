/*
 * Holds a request's property values in a name-keyed dictionary and turns them to and from XML,
 * with per-property optional encryption. Derived classes back their properties with Value or
 * ReferenceValue in getters and SetValue in setters, keyed by the caller's member name. SetValue
 * stores only real changes, then reruns Validate and raises PropertyChanged, while
 * ValidStateChanged fires only when the validation result flips. Properties marked with
 * RequestCommunicationAttribute are found once by reflection, and ToXElement and FromXElement read
 * and write only those properties. The generic subclass adds construction from a response object's
 * values and cloning by an XML round trip.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Xml.Linq;
using System.Reflection;
using Pridania.LicenceRepository.Common.Attributes;
using Pridania.LicenceRepository.Common.Services;

namespace Pridania.LicenceRepository.Common.Data
{
    public abstract class DataRequestObject : INotifyPropertyChanged
    {
        // stores message identification properties as configured via RequestCommunicationAttribute
        private KeyValuePair<PropertyInfo, RequestCommunicationAttribute>[] requestProperties;
        // dictionary to store property (prop -> val)
        protected Dictionary<string, object> _dictionary;
        private bool _validState;
        private PropertyChangedEventHandler _propertyChanged;
        private IEnumerable<KeyValuePair<string, object>> _values;

        public DataRequestObject()
        {
            _dictionary = new Dictionary<string, object>();
            // Values and _dictionary refer to the same dictionary, so later writes through
            // SetValue or FromXElement are seen by every reader of Values.
            Values = _dictionary;
        }

        public DataRequestObject(XElement element, AsymetricDecryptionService decryption)
        {
            _dictionary = new Dictionary<string, object>();
            Values = _dictionary;
            FromXElement(element, decryption);
        }

        /// <summary>
        /// Each pair is offered to InititialSetPass, and only accepted pairs are stored. A
        /// duplicate key among the accepted pairs makes Dictionary.Add throw. Clone creates
        /// instances through this constructor.
        /// </summary>
        public DataRequestObject(IEnumerable<KeyValuePair<string, object>> values)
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
            Values = _dictionary;
        }

        /// <summary>
        /// Backed by the _propertyChanged field, which OnPropertyChanged invokes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { _propertyChanged += value; }
            remove { _propertyChanged -= value; }
        }

        protected IEnumerable<KeyValuePair<string, object>> Values
        { get { return _values; } private set { _values = value; } }

        /// <summary>
        /// Determines whether an instance provides the same values as this instance (key + value)
        /// </summary>
        /// <param name="instance"></param>
        /// <returns></returns>
        public bool HasEqualValues(DataRequestObject instance)
        {
            // Compares both ways: the counts must match, and every key of this instance must be
            // present in the other with an equal value. Because keys are unique, this covers both
            // directions. The argument must not be null, since its AllValues is called directly.
            bool result = false;
            var thisValues = this.AllValues();
            var instanceValues = instance.AllValues();
            if (instanceValues.Count() == thisValues.Count())
            {
                // The flag is raised on the first key that is missing from the other instance or
                // that holds a different value. The result is true only if the flag stays false.
                bool allEqual = false;
                foreach (var thisValue in thisValues)
                {
                    if (instanceValues.Any(pair => pair.Key == thisValue.Key))
                    {
                        object instanceValue = instanceValues.First(pair => pair.Key == thisValue.Key).Value;
                        object specificValue = thisValue.Value;
                        if (ObjectsEqual(instanceValue, specificValue))
                        {
                            // ok check next pair
                        }
                        else
                        {
                            allEqual = true;
                            break;
                        }
                    }
                    else
                    {
                        allEqual = true;
                        break;
                    }
                }
                if (!allEqual)
                {
                    result = true;
                }
            }
            return result;
        }

        /// <summary>
        /// Returns all known properties and their values
        /// </summary>
        /// <returns></returns>
        public IEnumerable<KeyValuePair<string, object>> AllValues()
        {
            // Copies the pairs into a new dictionary, so callers can enumerate or change the
            // result without touching this instance's storage. The stored values themselves are
            // not copied.
            Dictionary<string, object> result = new Dictionary<string, object>();
            foreach (var value in this.Values)
            {
                result.Add(value.Key, value.Value);
            }
            return result;
        }

        /// <summary>
        /// Lazily reads message parameters from all properties
        /// </summary>
        /// <returns></returns>
        private KeyValuePair<PropertyInfo, RequestCommunicationAttribute>[] RequestProperties()
        {
            if (requestProperties == null)
            {
                requestProperties = GetRequestProperties();
            }
            return requestProperties;
        }

        /// <summary>
        /// Any kind of checks for the initial set can be done
        /// </summary>
        /// <param name="pair"></param>
        /// <returns></returns>
        protected virtual bool InititialSetPass(KeyValuePair<string, object> pair)
        {
            return true;
        }

        /// <summary>
        /// Meant to be called from a property getter. For example, a getter of a property named
        /// Serial calling Value&lt;string&gt;() looks up the key "Serial". A missing key gives
        /// default(T). A stored value of another type makes the cast throw, for example a boxed int
        /// read as long.
        /// </summary>
        protected T Value<T>([CallerMemberName] string name = "")
        {
            var pair = Values.FirstOrDefault(property => property.Key == name);
            if (pair.Key != null)
            {
                return (T)pair.Value;
            }
            return default(T);
        }

        /// <summary>
        /// Same lookup as Value, but it uses "as", so a stored value of the wrong type gives null
        /// instead of an exception.
        /// </summary>
        protected T ReferenceValue<T>([CallerMemberName] string name = "") where T : class
        {
            var pair = Values.FirstOrDefault(property => property.Key == name);
            if (pair.Key != null)
            {
                return pair.Value as T;
            }
            return default(T);
        }

        /// <summary>
        /// Returns true only if the value differed and was stored. Validation and the
        /// PropertyChanged event run after the store, so handlers already see the new value.
        /// </summary>
        protected bool SetValue<T>(T value, [CallerMemberName] string name = "")
        {
            bool changed = false;
            if (IsValueChanged(name, value))
            {
                _dictionary[name] = value;
                changed = true;
                OnPropertyChanged(name);
            }
            return changed;
        }

        /// <summary>
        /// An absent key counts as unchanged only for null. Setting null on a property that was
        /// never set therefore adds no key, and ToXElement later skips it. Otherwise it compares
        /// with the value's Equals. A boxed 5 against an int 5 counts as unchanged, but a stored
        /// long 5 against an int 5 counts as changed.
        /// </summary>
        private bool IsValueChanged<T>(string key, T value)
        {
            bool result = false;
            if (_dictionary.ContainsKey(key))
            {
                object existing = _dictionary[key];
                //one of the values is null
                if (existing == null && value != null)
                {
                    return true;
                }
                else if (existing != null && value == null)
                {
                    return true;
                }
                else if (existing == null && value == null)
                {
                    return false;
                }
                //check the equal overload
                result = !value.Equals(existing);
            }
            else
            {
                return (value != null) ? true : false;
            }
            return result;
        }

        //used for logic above
        private static bool ObjectsEqual(object object1, object object2)
        {
            //one of the values is null
            if (object1 == null && object2 != null)
            {
                return false;
            }
            else if (object1 != null && object2 == null)
            {
                return false;
            }
            //both are null, that's the same
            else if (object1 == null && object2 == null)
            {
                return true;
            }
            //check the equal overload
            return object1.Equals(object2);
        }

        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Validation runs before the event, so PropertyChanged handlers can read an up-to-date
            // ValidState.
            ValidState = Validate();
            _propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event Action<DataRequestObject> ValidStateChanged;

        /// <summary>
        /// Override this to provide validation checks
        /// </summary>
        /// <returns></returns>
        protected virtual bool Validate()
        {
            return false;
        }

        /// <summary>
        /// For convenience
        /// </summary>
        public bool ValidState
        {
            get
            {
                return _validState;
            }
            set
            {
                // Raises ValidStateChanged only when the state actually flips, not on every
                // validation.
                if (value != _validState)
                {
                    _validState = value;
                    ValidStateChanged?.Invoke(this);
                }
            }
        }

        /// <summary>
        /// Proper clone effectively removes any reference instances.
        /// </summary>
        /// <returns></returns>
        public DataRequestObject Clone()
        {
            // Needs the concrete type to have a public constructor that accepts the dictionary
            // returned by AllValues, which usually means the values constructor. Otherwise
            // Activator throws.
            return (DataRequestObject)Activator.CreateInstance(GetType(), AllValues());
        }

        /// <summary>
        /// Proper clone effectively removes any reference instances.
        /// </summary>
        /// <returns></returns>
        public T Clone<T>()
        {
            return (T)Activator.CreateInstance(typeof(T), AllValues());
        }

        /// <summary>
        /// Only child elements whose local name matches a marked property are read, and all others
        /// are ignored. A child name that appears twice makes Dictionary.Add throw. Values are
        /// written directly into the dictionary, so neither validation nor PropertyChanged runs.
        /// </summary>
        protected virtual void FromXElement(XElement element, AsymetricDecryptionService decryption = null)
        {
            // The element name must be the short type name that ToXElement writes, without the
            // namespace.
            if (element.Name != GetType().Name)
            {
                throw new FormatException("XElement Name must equal type name");
            }
            // Clearing first means properties that are not present in the XML end up unset, not
            // left with old values.
            _dictionary.Clear();
            TypeConverterService converterService = new TypeConverterService();
            var properties = RequestProperties();
            foreach (var xelement in element.Elements())
            {
                var keyPair = properties.FirstOrDefault(a => a.Key.Name == xelement.Name.LocalName);
                if (keyPair.Key != null)
                {
                    // The decryption path is taken only when the element carries the encrypted
                    // marker attribute and a decryption service was supplied. Otherwise the
                    // element's text value goes through the plain branch.
                    if ((ReadRequestCommunicationMode(xelement) == RequestCommunicationMode.Encrypted) && (decryption != null))
                    {
                        // Byte arrays skip the type converter. Encrypted ones are decrypted
                        // straight to bytes, and plain ones are Base64-decoded.
                        if (keyPair.Key.PropertyType == typeof(byte[]))
                        {
                            var xelements = xelement.Elements();
                            var bytes = decryption.DecryptBytes(xelements);
                            _dictionary.Add(xelement.Name.LocalName, bytes);
                        }
                        else
                        {
                            var converter = converterService.Converter(keyPair.Key.PropertyType);
                            var xelements = xelement.Elements();
                            var value = decryption.Decrypt(xelements);
                            // The decrypted text is parsed with the invariant culture, which
                            // matches how ToXElement formats values.
                            object conversation = converter.ConvertFromInvariantString(value);
                            _dictionary.Add(xelement.Name.LocalName, conversation);
                        }
                    }
                    else
                    {
                        if (keyPair.Key.PropertyType == typeof(byte[]))
                        {
                            var bytes = Convert.FromBase64String(xelement.Value);
                            _dictionary.Add(xelement.Name.LocalName, bytes);
                        }
                        else
                        {
                            var converter = converterService.Converter(keyPair.Key.PropertyType);
                            object conversation = converter.ConvertFromInvariantString(xelement.Value);
                            _dictionary.Add(xelement.Name.LocalName, conversation);
                        }
                    }
                }
            }
        }

        public virtual XElement ToXElement(AsymetricEncryptionService encryption = null)
        {
            // The root element is named after the runtime type, which is the name FromXElement
            // checks for.
            XElement result = new XElement(GetType().Name);
            TypeConverterService converterService = new TypeConverterService();
            foreach (var keyPair in RequestProperties())
            {
                // Properties are written in the order that reflection returns them. Keys that are
                // missing and values that are null produce no element at all.
                if (_dictionary.ContainsKey(keyPair.Key.Name)) // dictionary may not contain property if not set (null). Then that property is ignored
                {
                    if (_dictionary[keyPair.Key.Name] != null)
                    {
                        // Encryption happens only when the attribute requests it and a service is
                        // supplied. Without a service, a marked property is written as plain text.
                        if ((keyPair.Value.Mode == RequestCommunicationMode.Encrypted) && (encryption != null))
                        {
                            if (keyPair.Key.PropertyType == typeof(byte[]))
                            {
                                var bytes = (byte[])_dictionary[keyPair.Key.Name];
                                var encryptedElements = encryption.EncryptBytes(bytes, keyPair.Key.Name);
                                // The marker attribute lets FromXElement detect encryption from
                                // the XML itself, without needing the attribute on the reading
                                // side. The encrypted pieces are added as child elements.
                                var element = new XElement(keyPair.Key.Name, new XAttribute(PropertyMendatoryEncryptedFormat.PropertyMandatory(), PropertyMendatoryEncryptedFormat.Encrypted()));
                                result.Add(element);
                                foreach (var e in encryptedElements)
                                {
                                    element.Add(e);
                                }
                            }
                            else
                            {
                                var converter = converterService.Converter(keyPair.Key.PropertyType);
                                var original = _dictionary[keyPair.Key.Name];
                                // The value is first turned into invariant text, and then that
                                // text is encrypted.
                                var value = converter.ConvertToInvariantString(original);
                                var encryptedElements = encryption.EncryptText(value, keyPair.Key.Name);
                                var element = new XElement(keyPair.Key.Name, new XAttribute(PropertyMendatoryEncryptedFormat.PropertyMandatory(), PropertyMendatoryEncryptedFormat.Encrypted()));
                                result.Add(element);
                                foreach (var e in encryptedElements)
                                {
                                    element.Add(e);
                                }
                            }
                        }
                        else
                        {
                            if (keyPair.Key.PropertyType == typeof(byte[]))
                            {
                                // Byte arrays are written as Base64 text rather than through a
                                // type converter.
                                var s = Convert.ToBase64String((byte[])_dictionary[keyPair.Key.Name]);
                                result.Add(new XElement(keyPair.Key.Name, s));
                            }
                            else
                            {
                                var converter = converterService.Converter(keyPair.Key.PropertyType);
                                string value = converter.ConvertToInvariantString(_dictionary[keyPair.Key.Name]);
                                result.Add(new XElement(keyPair.Key.Name, value));
                            }
                        }
                    }
                }
            }

            return result;
        }

        public virtual string ToXmlString(AsymetricEncryptionService encryption = null)
        {
            // Written without indentation or line breaks, as a single line of XML.
            return ToXElement(encryption).ToString(SaveOptions.DisableFormatting);
        }

        private KeyValuePair<PropertyInfo, RequestCommunicationAttribute>[] GetRequestProperties()
        {
            var result = new Dictionary<PropertyInfo, RequestCommunicationAttribute>();
            var customAttributeType = typeof(RequestCommunicationAttribute);
            // Only public instance properties that carry RequestCommunicationAttribute are
            // selected. Unmarked properties are never serialized or read from XML.
            var properties = this.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).Where(pi => pi.CustomAttributes.Any(cad => cad.AttributeType == customAttributeType));
            foreach (var property in properties)
            {
                var atr = (RequestCommunicationAttribute)Attribute.GetCustomAttribute(property, customAttributeType);
                result.Add(property, atr);
            }
            return result.ToArray();
        }

        /// <summary>
        /// Reads the transmission mode from the xml (string value)
        /// </summary>
        /// <param name="element"></param>
        /// <returns></returns>
        private RequestCommunicationMode ReadRequestCommunicationMode(XElement element)
        {
            RequestCommunicationMode result = RequestCommunicationMode.Default;
            // An element is treated as encrypted only when it has an attribute with the marker
            // name and exactly the encrypted value. Any other value gives Default.
            var encrypted = element.Attributes().FirstOrDefault(a => a.Name == PropertyMendatoryEncryptedFormat.PropertyMandatory() && a.Value == PropertyMendatoryEncryptedFormat.Encrypted());
            if (encrypted != null)
            {
                result = RequestCommunicationMode.Encrypted;
            }
            return result;
        }
    }

    /// <summary>
    /// A typed request bound to a response type T, whose values can seed a new request.
    /// </summary>
    public abstract class DataRequestObject<T> : DataRequestObject where T : DataResponseObject
    {
        public DataRequestObject() : base()
        {
        }

        /// <summary>
        /// The base parameterless constructor runs implicitly first and creates the dictionary that
        /// FromXElement fills.
        /// </summary>
        public DataRequestObject(XElement element)
        {
            FromXElement(element, null);
        }

        public DataRequestObject(XElement element, AsymetricDecryptionService decryption)
        {
            FromXElement(element, decryption);
        }

        /// <summary>
        /// Copies the response's values through the base values constructor, so the
        /// InititialSetPass filtering applies to them.
        /// </summary>
        public DataRequestObject(T dataObject) : base(dataObject.AllValues())
        {
        }

        /// <summary>
        /// Proper clone effectively removes any reference instances.
        /// </summary>
        /// <returns></returns>
        public new TB Clone<TB>()
        {
            var element = this.ToXElement();
            return (TB)Activator.CreateInstance(typeof(TB), element);
        }
    }
}
