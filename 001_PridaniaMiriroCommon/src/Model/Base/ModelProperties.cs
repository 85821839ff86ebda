/*
 * Stores a model's named values in a string-keyed dictionary and builds typed getters and setters,
 * change notification, merging from another model, structural equality, cloning and a readable
 * path on top of it. Nested models are created through a (parent, key) constructor, so each child
 * knows the model and key it hangs under, and ModelPath walks that chain upward. Setters raise
 * PropertyChanged only when EqualsValue reports a difference, and that check compares floats after
 * the Round extension. Reading through Value<T> creates and stores missing entries, so a read can
 * grow the dictionary. The logging helpers format messages, with the model path where one exists,
 * for a PridaniaLogProxy.
 */
using Pridania.Miriro.Common.Analytics;
using Pridania.Miriro.Common.Extensions;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;

namespace Pridania.Miriro.Common.Model.Base
{
    public abstract class ModelProperties : INotifyPropertyChanged
    {
        /// <summary>
        /// Filled on first use by InstanceType and kept for the life of the instance.
        /// </summary>
        private Type _instanceType;
        /// <summary>
        /// Set only by the two-argument constructor; stays null for root models and for every
        /// instance made by Clone.
        /// </summary>
        private ModelProperties _parent;
        private string _instancePropertyName;
        /// <summary>
        /// Backing store for every value; assigned only through InitPropertiesDictionay from the
        /// constructors.
        /// </summary>
        private Dictionary<string, object> _properties;
        public const string xy = nameof(xy);

        #region Constructors

        /// <summary>
        /// Clone calls this constructor through Activator.CreateInstance(GetType()), so a subclass
        /// needs a public parameterless constructor to be cloneable.
        /// </summary>
        public ModelProperties()
        {
            InitPropertiesDictionay(new Dictionary<string, object>());
            InstancePropertyName = string.Empty;
        }

        /// <summary>
        /// Value&lt;T&gt;, FromSource and CloneTo invoke this constructor by reflection with (this,
        /// key), so nested subclasses need a public constructor with this exact shape or Activator
        /// throws MissingMethodException.
        /// </summary>
        public ModelProperties(ModelProperties parent, string instancePropertyName)
        {
            Parent = parent;
            InstancePropertyName = instancePropertyName;
            InitPropertiesDictionay(new Dictionary<string, object>());
        }

        #endregion

        #region Properties

        [IgnoreSerialization]
        public ModelProperties Parent
        {
            get => _parent;
            private set => _parent = value;
        }

        [IgnoreSerialization]
        public string InstancePropertyName
        {
            get => _instancePropertyName;
            private set => _instancePropertyName = value;
        }

        [IgnoreSerialization]
        public bool IsEmpty => (Properties == null) ? true : Properties.Count == 0;

        protected internal Type InstanceType
        {
            get
            {
                // GetType returns the runtime subclass, so ModelPath and the log messages show the
                // derived type name, not ModelProperties.
                if (_instanceType == null)
                    _instanceType = this.GetType();
                return _instanceType;
            }
        }

        #endregion

        #region INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        protected internal Dictionary<string, object> Properties => this._properties;

        private void InitPropertiesDictionay(Dictionary<string, object> properties)
        {
            _properties = properties;
        }

        public KeyValuePair<string, object>[] PropertiesArray()
        {
            return Properties.ToArray();
        }

        /// <summary>
        /// Virtual so subclasses can hook notifications; Value(T, name), SetFromSourceValue,
        /// FromSource and CloneTo write to the dictionary without calling it.
        /// </summary>
        protected internal virtual void RaisePropertyChanged(string propertyName)
        {
#pragma warning disable CS8602
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
#pragma warning restore CS8602
        }

        #endregion
        #region Value Accessors

        public object this[string name]
        {
            // First does a linear scan and throws InvalidOperationException, not
            // KeyNotFoundException, when the key is missing.
            get => Properties.First(a => a.Key == name).Value;
            set
            {
                // Writes and notifies when the key is new or the value differs; assigning 1.0f
                // over a stored 1.0f changes nothing and raises no event.
                if (!Properties.TryGetValue(name, out var current) || !EqualsValue(current, value))
                {
                    Properties[name] = value;
                    RaisePropertyChanged(name);
                }
            }
        }

        /// <summary>
        /// With the CallerMemberName default, a call inside a property accessor checks the key
        /// named after that property.
        /// </summary>
        public bool HasValue([CallerMemberName] string name = "") => Properties.Any(a => a.Key == name);

        /// <summary>
        /// Overwrites or adds without comparing and without raising PropertyChanged.
        /// </summary>
        public void Value<T>(T value, [CallerMemberName] string name = "")
        {
            if (Properties.Any(a => a.Key == name))
            {
                Properties[name] = value;
            }
            else
            {
                Properties.Add(name, value);
            }
        }

        /// <summary>
        /// Clamps only the returned copy: a stored -3f comes back as 0 but stays -3f in the
        /// dictionary, and a missing key is first stored as 0 by Value&lt;float&gt;.
        /// </summary>
        public float PositiveFloat([CallerMemberName] string name = "")
        {
            var value = Value<float>(name);
            if (value < 0)
                value = 0;
            return value;
        }

        /// <summary>
        /// A missing key is filled and stored before returning, so reads have side effects.
        /// ModelProperties subclasses are built with (this, name) and become linked children; any
        /// other T needs a public parameterless constructor, so float yields 0 while string throws
        /// MissingMethodException.
        /// </summary>
        public T Value<T>([CallerMemberName] string name = "")
        {
            T result = default;
            if (!Properties.Any(a => a.Key == name))
            {
                if (typeof(T).IsSubclassOf(typeof(ModelProperties)))
                {
                    var newValue = Activator.CreateInstance(typeof(T), new object[] {this, name});
                    Properties.Add(name, newValue);
                    result = (T) newValue;
                }
                else
                {
                    var newValue = Activator.CreateInstance<T>() as object;
                    Properties.Add(name, newValue);
                    result = (T)newValue;
                }
            }
            else
            {
                var value = this[name];
                
                // A stored null gives default(T); otherwise the cast is exact, so reading a boxed
                // double as float throws InvalidCastException.
                if (value != null)
                {
                    result = (T)value;
                }
            }

            return result;
        }

        /// <summary>
        /// Returns true whenever it writes; adding a new key counts as a change even when the value
        /// equals default(T).
        /// </summary>
        public bool SetValue<T>(T value, [CallerMemberName] string name = "")
        {
            var hasChanged = false;
            if (Properties.Any(a => a.Key == name))
            {
                var current = Properties[name];
                if (!EqualsValue(current, value))
                {
                    Properties[name] = value;
                    RaisePropertyChanged(name);
                    hasChanged = true;
                }
            }
            else
            {
                Properties.Add(name, value);
                RaisePropertyChanged(name);
                hasChanged = true;
            }
            return hasChanged;
        }

        /// <summary>
        /// Same write as Value(T, name) but with the name first and no caller default; it raises no
        /// notification.
        /// </summary>
        public void SetFromSourceValue<T>(string name, T value)
        {
            if (Properties.Any(a => a.Key == name))
            {
                Properties[name] = value;
            }
            else
            {
                Properties.Add(name, value);
            }
        }
        
        /// <summary>
        /// Merges the source into this model: keys absent from the source are kept, and nothing
        /// raises PropertyChanged. Nested models that already exist are updated in place, so they
        /// keep their parent link, and missing ones are created with this model as parent.
        /// List&lt;T&gt; values get a fresh list, and all other values are shared by reference.
        /// </summary>
        public virtual void FromSource(ModelProperties values)
        {
            if (values == null) throw new ArgumentNullException(nameof(values));

            foreach (var entry in values.Properties)
            {
                if (entry.Value is ModelProperties entryModelProperties)
                {
                    // An existing entry holding a non-model value makes the cast throw
                    // InvalidCastException, while a null entry is skipped and stays null.
                    if (this.Properties.ContainsKey(entry.Key))
                    {
                        ((ModelProperties)this.Properties[entry.Key])?.FromSource(entryModelProperties);
                    }
                    else
                    {
                        var child = Activator.CreateInstance(entry.Value.GetType(), new object[] { this, entry.Key }) as ModelProperties;
                        this.Properties.Add(entry.Key, child);
                        child.FromSource(entryModelProperties);
                    }
                }
                else
                {
                    // Only an exact List<> type qualifies; other collections, arrays included,
                    // fall through and are shared by reference.
                    if (entry.Value != null && entry.Value.GetType().IsGenericType && entry.Value.GetType().GetGenericTypeDefinition() == typeof(List<>))
                    {
                        if (entry.Value?.GetType().GenericTypeArguments.Length == 1)
                        {
                            Type type = entry.Value.GetType();

                            if (type.GenericTypeArguments[0].IsSubclassOf(typeof(ModelProperties)))
                            {
                                IList sourceList = (IList) entry.Value;
                                IList clonedList = (IList) Activator.CreateInstance(type);
                                // Each item is cloned into a new root model; a null item throws
                                // NullReferenceException.
                                foreach (ModelProperties sourceItem in sourceList)
                                {
                                    clonedList.Add(sourceItem.Clone());
                                }

                                this.Properties.SafeAdd(entry.Key, clonedList);
                                // Skipping the plain assignment below keeps the new list from
                                // being replaced by the source list.
                                continue;
                            }
                            else
                            {
                                IList sourceList = (IList)entry.Value;
                                IList clonedList = (IList)Activator.CreateInstance(type);
                                foreach (object sourceItem in sourceList)
                                {
                                    // ICloneable items are copied through Clone; other items,
                                    // value types and plain objects among them, are added as they
                                    // stand.
                                    if (sourceItem is ICloneable entryValue)
                                    {
                                        clonedList.Add(entryValue.Clone());
                                    }
                                    else
                                    {
                                        clonedList.Add(sourceItem);
                                    }
                                }

                                this.Properties.SafeAdd(entry.Key, clonedList);
                                continue;
                            }

                        }
                    }

                    // The dictionary indexer adds or replaces, so scalar values always take the
                    // source's value.
                    this.Properties[entry.Key] = entry.Value;
                }
            }
        }

        /// <summary>
        /// Equal means same runtime type, same entry count and every key of this model present in
        /// the other with an equal value; with equal counts, that makes the key sets identical.
        /// Nested models are compared recursively, and other values go through EqualsValue, so
        /// lists match only when both entries are the same list object. The loop stops at the first
        /// mismatch.
        /// </summary>
        public bool IsEqualModelProperties(ModelProperties other)
        {
            if (other == null)
                throw new ArgumentNullException("other");

            bool result = true;

            if (GetType() == other.GetType())
            {
                if (this.Properties.Count == other.Properties.Count)
                {
                    foreach (KeyValuePair<string, object> entry in this.Properties)
                    {
                        if (other.Properties.ContainsKey(entry.Key))
                        {
                            object value1 = entry.Value;
                            object value2 = other.Properties[entry.Key];

                            // An array on either side throws instead of returning a result.
                            if (IsUnExpectedArray(value1) || IsUnExpectedArray(value2))
                            {
                                throw new NotImplementedException();
                            }
                            else
                            {
                                if (value1 is ModelProperties value1ModelProperties)
                                {
                                    if (value2 is ModelProperties value2ModelProperties)
                                    {
                                        if (value1ModelProperties.IsEqualModelProperties(value2ModelProperties))
                                        {
                                            continue;
                                        }
                                        else
                                        {
                                            result = false;
                                            break;
                                        }
                                    }
                                    else
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                                else
                                {
                                    if (this.EqualsValue(value1, value2))
                                    {
                                        continue;
                                    }
                                    else
                                    {
                                        result = false;
                                        break;
                                    }
                                }
                            }
                        }
                        else
                        {
                            result = false;
                            break;
                        }
                    }
                }
                else
                {
                    result = false;
                }
            }
            else
            {
                result = false;
            }
            return result;
        }

        /// <summary>
        /// Copies entries into result, which must already exist. Each nested model copy is
        /// constructed with this source model as its parent, then filled through FromSource.
        /// </summary>
        protected internal void CloneTo(ModelProperties result)
        {
            foreach (KeyValuePair<string, object> entry in this.Properties)
            {
                if (entry.Value is ModelProperties entryModelProperties)
                {
                    var clonedEntry = Activator.CreateInstance(entry.Value.GetType(), new object[] { this, entry.Key }) as ModelProperties;
                    clonedEntry.FromSource(entryModelProperties);
                    result.Properties.SafeAdd(entry.Key, clonedEntry);
                }
                else if (entry.Value != null && entry.Value.GetType().GetInterfaces().Any(a => a.Name == "IEnumerable"))
                {
                    var type = entry.Value.GetType();
                    // Only models held in a single-argument generic list are copied item by item;
                    // a null item throws NullReferenceException.
                    if (type.GenericTypeArguments.Length == 1 && type.GenericTypeArguments[0].IsSubclassOf(typeof(ModelProperties)))
                    {
                        var list = entry.Value as IList;
                        var clonedList = Activator.CreateInstance(type) as IList;
                        foreach (ModelProperties item in list)
                        {
                            clonedList.Add(item.Clone());
                        }

                        result.Properties.SafeAdd(entry.Key, clonedList);
                        continue;
                    }
                        
                    {
                        // Any other enumerable, such as a string, an array or a list of non-model
                        // items, is shared by reference with the source.
                        result.Properties.SafeAdd(entry.Key, entry.Value);
                    }
                }
                else
                {
                    result.Properties.SafeAdd(entry.Key, entry.Value);
                }
            }
        }

        /// <summary>
        /// The copy is a root model: Parent stays null and InstancePropertyName is empty, whatever
        /// the source had.
        /// </summary>
        public virtual object Clone()
        {
            ModelProperties cloned = Activator.CreateInstance(GetType()) as ModelProperties;
            this.CloneTo(cloned);
            return cloned;
        }

        /// <summary>
        /// Returns false for null, so only an actual array instance counts.
        /// </summary>
        private static bool IsUnExpectedArray(object property)
        {
            bool result = false;

            if (property != null)
            {
                result = property.GetType().IsArray;
            }

            return result;
        }

        public string ModelPath => BuildModelPath();
        /// <summary>
        /// Climbs the Parent chain, collecting "key&lt;Type&gt;" for each ancestor, then reverses
        /// so the root comes first and joins the parts with " --&gt; ". For a child stored under
        /// "Address" of type AddressModel inside a root Order, the result is "Unkown&lt;Order&gt;
        /// --&gt; Address&lt;AddressModel&gt;", because a root has an empty key.
        /// </summary>
        private string BuildModelPath()
        {
            var parents = new List<string>();
            for (ModelProperties parent = Parent; parent != null; parent = parent.Parent)
            {
                string parentProp = !string.IsNullOrWhiteSpace(parent.InstancePropertyName) ? parent.InstancePropertyName : "Unkown";
                string parentName = parent.InstanceType.Name;

                string entry = $"{parentProp}<{parentName}>";
                parents.Add(entry);
            }
            parents.Reverse();
            StringBuilder result = new StringBuilder();
            for (var index = 0; index < parents.Count; index++)
            {
                var parentEntry = parents[index] + " --> ";
                result.Append(parentEntry);
            }

            string prop = !string.IsNullOrWhiteSpace(InstancePropertyName) ? InstancePropertyName : "Unkown";
            string name = InstanceType.Name;
            result.Append($"{prop}<{name}>");

            return result.ToString();
        }

        /// <summary>
        /// Needs a non-null a, because a.Equals would throw on null; EqualsValue ensures this by
        /// swapping.
        /// </summary>
        internal static bool EqualsValueStatic(object a, object b)
        {
            bool result = false;

            // The float branch casts b to float, so comparing 1.0f with a boxed double or int
            // throws InvalidCastException rather than returning false.
            if (a is float && b != null)
            {
                var floatA = ((float)a).Round();
                var floatB = ((float)b).Round();
                result = floatA == floatB;
            }
            else
            {
                result = a.Equals(b);
            }

            return result;
        }

        /// <summary>
        /// Two nulls are equal; if only one side is non-null it goes first, so a float on either
        /// side still takes the rounded comparison.
        /// </summary>
        private bool EqualsValue(object a, object b)
        {
            bool result = false;

            if (a != null)
            {
                result = EqualsValueStatic(a, b);
            }
            else if (b != null)
            {
                result = EqualsValueStatic(b, a);
            }
            else
            {
                result = true;
            }

            return result;
        }
        #endregion
        #region EXPERIMENTAL
        /// <summary>
        /// Unlike HasValue, the key is passed explicitly and the caller's name is captured for the
        /// log entry; the proxy is disposed when the method leaves.
        /// </summary>
        public bool HasValueLog(string propertyName, [CallerMemberName]string caller = "")
        {
            using (PridaniaLogProxy log = new PridaniaLogProxy(InstanceType.Name, caller))
            {

                var result = Properties.Any(a => a.Key == propertyName);

                if (result == false)
                {
                    LogHasValueError(log, caller, propertyName);
                }

                return result;
            }
        }

        /// <summary>
        /// Stops at the first missing key, so only that one is logged; an empty array returns false
        /// without logging.
        /// </summary>
        public bool HasValueLog(string[] propertyNames, [CallerMemberName]string caller = "")
        {
            bool result = false;

            using (PridaniaLogProxy log = new PridaniaLogProxy(InstanceType.Name, caller))
            {
                foreach (var propertyName in propertyNames)
                {
                    result = Properties.Any(a => a.Key == propertyName);

                    if (result == false)
                    {
                        LogHasValueError(log, caller, propertyName);
                        break;
                    }
                }
            }

            return result;
        }

        internal void LogHasValueError(PridaniaLogProxy log, string caller, string propertyName)
        {
            // The path is included only for a child model that has both a parent and a key.
            if (this.Parent != null && !string.IsNullOrWhiteSpace(InstancePropertyName))
            {
                string targetPropPath = BuildModelPath();
                // Every HasValueLog call and both Log* helpers below log through the given proxy
                // with the full type name and the caller.
                log.Log($"Has NO value for property {propertyName} at target path: {targetPropPath}. Value was probability set to: {InstancePropertyName}", this.InstanceType.FullName, caller);
            }
            else
            {
                log.Log($"Has NO value for property {propertyName}", this.InstanceType.FullName, caller);
            }
        }

        /// <summary>
        /// Null values show as "NULL" so the message always has both sides.
        /// </summary>
        internal void LogSetValueError(PridaniaLogProxy log, string caller, string propertyName, object value, object modelValue)
        {
            object left = value != null ? value : "NULL";
            object right = modelValue != null ? modelValue : "NULL";
            string message;
            if (this.Parent != null && !string.IsNullOrWhiteSpace(InstancePropertyName))
            {
                string targetPropPath = BuildModelPath();
                // The path already ends with this model's key, and the message appends that key
                // again after it.
                message = $"Model cant set value for property {propertyName}: {left} Model current value is: {right}. Value was probability set to: {targetPropPath} --> {InstancePropertyName}";
                WriteLine(message);
                log.Log(message, this.InstanceType.FullName, caller);
            }
            else
            {
                message = $"Model cant set value for property {propertyName}: {left} Model current value is: {right}";
                WriteLine(message);
                log.Log(message, this.InstanceType.FullName, caller);
            }
        }

        /// <summary>
        /// Copies the message to the console and to trace listeners in addition to the proxy log.
        /// </summary>
        private void WriteLine(string message)
        {
            Console.WriteLine(message);
            Trace.WriteLine(message);
        }

        /// <summary>
        /// The message has no model path, only the property name and the two values.
        /// </summary>
        internal void LogPropertyChanged(PridaniaLogProxy log, string caller, string propertyName, object value, object modelValue)
        {
            object left = value != null ? value : "NULL";
            object right = modelValue != null ? modelValue : "NULL";
            log.Log($"Property {propertyName} changed from {left} to {right}", this.InstanceType.FullName, caller);
        }

        /// <summary>
        /// Matches LogSetValueError but names FromSource in the text and writes only to the proxy.
        /// </summary>
        internal void LogFromSourceError(PridaniaLogProxy log, string caller, string propertyName, object value, object modelValue)
        {
            object left = value != null ? value : "NULL";
            object right = modelValue != null ? modelValue : "NULL";
            if (this.Parent != null && !string.IsNullOrWhiteSpace(InstancePropertyName))
            {
                string targetPropPath = BuildModelPath();
                log.Log($"Model cant set value in method FromSource for property {propertyName}: {left} Model current value is: {right}. Value was probability set to: {targetPropPath} --> {InstancePropertyName}", this.InstanceType.FullName, caller);
            }
            else
            {
                log.Log($"Model cant set value in method FromSource for property {propertyName}: {left} Model current value is: {right}", this.InstanceType.FullName, caller);
            }
        }

        #endregion
    }
}
