using System.IO.Pipes;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    /// <summary>
    /// One connection over a named pipe
    /// </summary>
    /// <typeparam name="TRead">Type of the messages received</typeparam>
    /// <typeparam name="TWrite">Type of the messages sent</typeparam>
    internal class NamedPipeConnection<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        public NamedPipeConnection(int id, string name, PipeStream pipeStream)
        {
        }
    }
}
