using System;
using System.ComponentModel;
using System.Globalization;

namespace Pridania.Miriro.Common.Events
{
    /// <summary>
    /// Observes the application messages of one channel ("_pridania:{Name}_{Content}")
    /// and raises <see cref="OnNext"/> with the content of each message.
    /// </summary>
    /// <typeparam name="T">Type the content of a message is converted to</typeparam>
    public class PridaniaEventObserver<T> : IPridaniaEventObserver, IDisposable
    {
        private readonly string _name;

        /// <summary>
        /// Create an observer of the given channel and register it in the dispatcher
        /// </summary>
        /// <param name="name">Name of the channel</param>
        public PridaniaEventObserver(string name)
        {
            if (string.IsNullOrEmpty(name))
            {
                throw new ArgumentNullException(nameof(name));
            }

            _name = name;
            PridaniaApplicationDispatcher.Register(this);
        }

        /// <summary>
        /// Raised for every message sent to the channel
        /// </summary>
        public event EventHandler<T> OnNext;

        /// <summary>
        /// Name of the observed channel
        /// </summary>
        public string Name => _name;

        void IPridaniaEventObserver.Receive(object sender, string content)
        {
            OnNext?.Invoke(sender, ConvertContent(content));
        }

        /// <summary>
        /// Stop observing the channel
        /// </summary>
        public void Dispose()
        {
            PridaniaApplicationDispatcher.UnRegister(this);
        }

        private static T ConvertContent(string content)
        {
            if (typeof(T) == typeof(string) || typeof(T) == typeof(object))
            {
                return (T)(object)content;
            }

            return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(null, CultureInfo.InvariantCulture, content);
        }
    }
}
