using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Pridania.Miriro.Common.Service;
using Pridania.Miriro.Common.Utils;

namespace Pridania.Miriro.Common.Events
{
    /// <summary>
    /// Sends application messages to the registered <see cref="PridaniaEventObserver{T}"/>s.
    /// A message has the form "_pridania:{Channel}_{Content}"; every observer named after the channel receives the content.
    /// </summary>
    public static class PridaniaApplicationDispatcher
    {
        /// <summary>
        /// Prefix of every application message
        /// </summary>
        public const string MessagePrefix = "_pridania:";

        private static readonly object _lock = new object();
        private static readonly List<IPridaniaEventObserver> _observers = new List<IPridaniaEventObserver>();
        private static readonly HashSet<string> _pendingMessages = new HashSet<string>();

        /// <summary>
        /// Registers an observer so that it receives the messages of its channel
        /// </summary>
        internal static void Register(IPridaniaEventObserver observer)
        {
            lock (_lock)
            {
                if (!_observers.Contains(observer))
                {
                    _observers.Add(observer);
                }
            }
        }

        /// <summary>
        /// Removes a registered observer
        /// </summary>
        internal static void UnRegister(IPridaniaEventObserver observer)
        {
            lock (_lock)
            {
                _observers.Remove(observer);
            }
        }

        /// <summary>
        /// Sends the message asynchronously (on the UI thread of the add-in when there is one).
        /// While the same message waits to be delivered, sending it again does nothing, so it is delivered once.
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="message">Message in the form "_pridania:{Channel}_{Content}"</param>
        public static void SendInvokedMessageOnce(object sender, string message)
        {
            if (string.IsNullOrEmpty(message))
            {
                return;
            }

            lock (_lock)
            {
                if (!_pendingMessages.Add(message))
                {
                    return;
                }
            }

            Task.Run(() =>
            {
                lock (_lock)
                {
                    _pendingMessages.Remove(message);
                }

                Execute.Call(() =>
                {
                    var invoker = PridaniaFactory.TryGetInstance<InvokerService>();
                    if (invoker != null && invoker.Ready)
                    {
                        invoker.Invoke(() => SendMessage(sender, message));
                    }
                    else
                    {
                        SendMessage(sender, message);
                    }
                }, Execute.CatchMode.CatchAndLogWarn);
            });
        }

        /// <summary>
        /// Delivers the message at once to the observers of its channel
        /// </summary>
        /// <param name="sender">Sender of the message</param>
        /// <param name="message">Message in the form "_pridania:{Channel}_{Content}"</param>
        public static void SendMessage(object sender, string message)
        {
            if (message == null || !message.StartsWith(MessagePrefix, StringComparison.Ordinal))
            {
                return;
            }

            var body = message.Substring(MessagePrefix.Length);

            IPridaniaEventObserver[] observers;
            lock (_lock)
            {
                observers = _observers
                    .Where(o => body.StartsWith(o.Name + "_", StringComparison.Ordinal))
                    .ToArray();
            }

            foreach (var observer in observers)
            {
                observer.Receive(sender, body.Substring(observer.Name.Length + 1));
            }
        }
    }
}
