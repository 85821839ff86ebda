using System;
using System.IO;
using System.IO.Pipes;
using System.Net;
using System.Runtime.Serialization.Formatters.Binary;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    /// <summary>
    /// Reads and writes whole objects over a pipe: each message is its length (4 bytes, network byte order)
    /// followed by the binary serialized object.
    /// </summary>
    /// <typeparam name="TRead">Type of the objects read from the pipe</typeparam>
    /// <typeparam name="TWrite">Type of the objects written to the pipe</typeparam>
    internal class PipeStreamWrapper<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        private readonly BinaryFormatter _formatter = new BinaryFormatter();

        public PipeStreamWrapper(PipeStream stream)
        {
            BaseStream = stream ?? throw new ArgumentNullException(nameof(stream));
        }

        /// <summary>
        /// The pipe
        /// </summary>
        public PipeStream BaseStream { get; }

        /// <summary>
        /// False once the pipe is closed or the other side has gone
        /// </summary>
        public bool IsConnected => BaseStream.IsConnected && !EndOfStream;

        public bool CanRead => BaseStream.CanRead;

        public bool CanWrite => BaseStream.CanWrite;

        private bool EndOfStream { get; set; }

        /// <summary>
        /// Reads the next object; returns null when the pipe has been closed
        /// </summary>
        public TRead ReadObject()
        {
            var lengthBytes = ReadBytes(sizeof(int));
            if (lengthBytes == null)
            {
                return null;
            }

            var length = IPAddress.NetworkToHostOrder(BitConverter.ToInt32(lengthBytes, 0));
            var data = ReadBytes(length);
            if (data == null)
            {
                return null;
            }

            using (var memoryStream = new MemoryStream(data))
            {
                return (TRead)_formatter.Deserialize(memoryStream);
            }
        }

        /// <summary>
        /// Writes the object and flushes the pipe
        /// </summary>
        public void WriteObject(TWrite obj)
        {
            byte[] data;
            using (var memoryStream = new MemoryStream())
            {
                _formatter.Serialize(memoryStream, obj);
                data = memoryStream.ToArray();
            }

            var lengthBytes = BitConverter.GetBytes(IPAddress.HostToNetworkOrder(data.Length));
            BaseStream.Write(lengthBytes, 0, lengthBytes.Length);
            BaseStream.Write(data, 0, data.Length);
            BaseStream.Flush();
        }

        /// <summary>
        /// Waits until the other side has read everything written
        /// </summary>
        public void WaitForPipeDrain()
        {
            BaseStream.WaitForPipeDrain();
        }

        public void Close()
        {
            BaseStream.Close();
        }

        private byte[] ReadBytes(int count)
        {
            var buffer = new byte[count];
            var offset = 0;
            while (offset < count)
            {
                var read = BaseStream.Read(buffer, offset, count - offset);
                if (read == 0)
                {
                    EndOfStream = true;
                    return null;
                }
                offset += read;
            }
            return buffer;
        }
    }
}
