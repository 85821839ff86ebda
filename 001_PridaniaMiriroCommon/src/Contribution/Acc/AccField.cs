using System;
using System.Runtime.InteropServices;

namespace Pridania.Miriro.Common.Contribution.Acc
{
    /// <summary>
    /// Represents the Microsoft Access Field.
    /// </summary>
    public class AccField : IDisposable
    {
        private object ProxyObject;

        private Type ProxyType;

        private string _name = null;

        private short? _type = null;

        private object _value = null;
         
        /// <summary>
        /// Initializes a new instance of the <see cref="AccField"/> class.
        /// </summary>
        public AccField(object proxy)
        {
            this.ProxyObject = proxy;
            this.ProxyType = proxy.GetType();
        }

        /// <summary>
        /// Gets the value of Name property.
        /// </summary>
        public string Name {
            get
            {
                // Each property is read from COM once and then cached, so a cached value does not
                // follow later changes to the record.
                if(this._name == null)
                {
                    this._name = (string)this.ProxyType.InvokeMember("Name", System.Reflection.BindingFlags.GetProperty, null, this.ProxyObject, null);
                }
                return this._name;
            }
        }

        /// <summary>
        /// Gets the value of Type property.
        /// </summary>
        public short Type
        {
            get
            {
                if (!this._type.HasValue)
                {
                    // Unboxing to Int16 requires the COM property to return a short. Any other
                    // boxed type throws InvalidCastException.
                    this._type = (Int16)this.ProxyType.InvokeMember("Type", System.Reflection.BindingFlags.GetProperty, null, this.ProxyObject, null);
                }
                return this._type.Value;
            }
        }

        /// <summary>
        /// Gets the value of Value property.
        /// </summary>
        public object Value
        {
            get
            {
                // Only a non-null Value is cached. A null result is fetched again on every access.
                if(this._value == null)
                {
                    this._value = this.ProxyType.InvokeMember("Value", System.Reflection.BindingFlags.GetProperty, null, this.ProxyObject, null);
                }
                return this._value;
            }
        }
        #region IDisposable Support

        /// <summary>
        /// Releases its COM object.
        /// </summary>
        public void Dispose()
        {
            if (this.ProxyObject != null)
            {
                Marshal.ReleaseComObject(this.ProxyObject);
                this.ProxyObject = null;
            }
        }
        #endregion
    }
}
