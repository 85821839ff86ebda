/*
 * Wraps an existing pipe stream in a connection whose id comes from a static counter starting at 1
 * and whose name ends with that id.
 */
using System.IO.Pipes;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    internal static class NamedPipeConnectionFactory
    {
        private static int _lastId;

        public static NamedPipeConnection<TRead, TWrite> CreateConnection<TRead, TWrite>(PipeStream pipeStream)
            where TRead : class
            where TWrite : class
        {
            return new NamedPipeConnection<TRead, TWrite>(++_lastId, "<connection-name>" + _lastId.ToString(), pipeStream);
        }
    }
}
