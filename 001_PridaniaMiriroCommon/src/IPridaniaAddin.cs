using System;

namespace Pridania.Miriro.Common
{
    /// <summary>
    /// The running add-in, as the shared code sees it
    /// </summary>
    public interface IPridaniaAddin
    {
        /// <summary>
        /// How long the start of the add-in took
        /// </summary>
        TimeSpan LoadingTimeElapsed { get; }
    }
}
