using System.IO.Pipes;

namespace Pridania.Miriro.Common.Analytics.Ipc
{
    /// <summary>
    /// Reads and writes whole objects over a pipe
    /// </summary>
    /// <typeparam name="TRead">Type of the objects read from the pipe</typeparam>
    /// <typeparam name="TWrite">Type of the objects written to the pipe</typeparam>
    internal class PipeStreamWrapper<TRead, TWrite>
        where TRead : class
        where TWrite : class
    {
        public PipeStreamWrapper(PipeStream stream)
        {
        }
    }
}
