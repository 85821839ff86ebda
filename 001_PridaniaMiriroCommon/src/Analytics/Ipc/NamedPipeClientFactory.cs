/*
 * Opens a client connection to a named pipe on the given server and wraps it for typed reads and
 * writes. CreateWrapper calls Connect, which blocks until the server accepts, so the wrapper only
 * receives a connected pipe.
 */
using System.IO.Pipes;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    internal static class NamedPipeClientFactory
    {
        public static PipeStreamWrapper<TRead, TWrite> CreateWrapper<TRead, TWrite>(string pipeName, string serverName)
            where TRead : class
            where TWrite : class
        {
            return new PipeStreamWrapper<TRead, TWrite>(Connect(pipeName, serverName));
        }

        public static NamedPipeClientStream Connect(string pipeName, string serverName)
        {
            NamedPipeClientStream pipe = CreatePipe(pipeName, serverName);
            pipe.Connect();
            return pipe;
        }

        private static NamedPipeClientStream CreatePipe(string pipeName, string serverName)
        {
            // The stream can both read and write, with write-through and asynchronous I/O enabled.
            return new NamedPipeClientStream(serverName, pipeName, PipeDirection.InOut, PipeOptions.WriteThrough | PipeOptions.Asynchronous);
        }
    }
}
