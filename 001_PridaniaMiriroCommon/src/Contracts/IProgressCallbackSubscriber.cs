using System;

namespace Pridania.Miriro.Common.Contracts
{
    /// <summary>
    /// Tells its subscribers each progress message it takes
    /// </summary>
    public interface IProgressCallbackSubscriber
    {
        event Action<string> ProgressOccured;
    }
}
