using System;
using System.Collections.Concurrent;
using System.IO.Pipes;
using System.Threading;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    /// <summary>
    /// One connection over a named pipe: reads messages on a background thread and writes the
    /// messages pushed to it, in order, on another.
    /// </summary>
    /// <typeparam name="TRead">Type of the messages received</typeparam>
    /// <typeparam name="TWrite">Type of the messages sent</typeparam>
    internal class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly PipeStreamWrapper<TRead, TWrite> _streamWrapper;
        private readonly BlockingCollection<TWrite> _writeQueue = new BlockingCollection<TWrite>();
        private bool _notifiedDisconnect;

        public NamedPipeConnection(int id, string name, PipeStream pipeStream)
        {
            Id = id;
            Name = name;
            _streamWrapper = new PipeStreamWrapper<TRead, TWrite>(pipeStream);
        }

        /// <summary>
        /// Number of the connection
        /// </summary>
        public int Id { get; }

        /// <summary>
        /// Name of the connection
        /// </summary>
        public string Name { get; }

        public bool IsConnected => _streamWrapper.IsConnected;

        /// <summary>
        /// Raised on the reading thread for every message received
        /// </summary>
        public event Action<NamedPipeConnection<TRead, TWrite>, TRead> ReceiveMessage;

        /// <summary>
        /// Raised once when the connection ends
        /// </summary>
        public event Action<NamedPipeConnection<TRead, TWrite>> Disconnected;

        /// <summary>
        /// Raised when reading or writing failed
        /// </summary>
        public event Action<NamedPipeConnection<TRead, TWrite>, Exception> Error;

        /// <summary>
        /// Starts reading and writing
        /// </summary>
        public void Open()
        {
            StartThread(ReadPipe, "read");
            StartThread(WritePipe, "write");
        }

        /// <summary>
        /// Queues the message for sending
        /// </summary>
        public void PushMessage(TWrite message)
        {
            if (!_writeQueue.IsAddingCompleted)
            {
                _writeQueue.Add(message);
            }
        }

        /// <summary>
        /// Ends the connection
        /// </summary>
        public void Close()
        {
            _writeQueue.CompleteAdding();
            _streamWrapper.Close();
        }

        private void StartThread(Action work, string purpose)
        {
            var thread = new Thread(() =>
            {
                try
                {
                    work();
                }
                catch (Exception ex)
                {
                    Error?.Invoke(this, ex);
                }
                finally
                {
                    NotifyDisconnected();
                }
            })
            {
                IsBackground = true,
                Name = $"{Name} ({purpose})"
            };
            thread.Start();
        }

        private void ReadPipe()
        {
            while (IsConnected && _streamWrapper.CanRead)
            {
                var message = _streamWrapper.ReadObject();
                if (message == null)
                {
                    break;
                }
                ReceiveMessage?.Invoke(this, message);
            }
            _writeQueue.CompleteAdding();
        }

        private void WritePipe()
        {
            foreach (var message in _writeQueue.GetConsumingEnumerable())
            {
                if (!IsConnected || !_streamWrapper.CanWrite)
                {
                    break;
                }
                _streamWrapper.WriteObject(message);
                _streamWrapper.WaitForPipeDrain();
            }
        }

        private void NotifyDisconnected()
        {
            lock (_writeQueue)
            {
                if (_notifiedDisconnect)
                {
                    return;
                }
                _notifiedDisconnect = true;
            }
            _writeQueue.CompleteAdding();
            Disconnected?.Invoke(this);
        }
    }
}
