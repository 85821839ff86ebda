using System;

namespace Pridania.Miriro.Common.Logging
{
    /// <summary>
    /// Logger of the add-ins, registered in the <see cref="PridaniaFactory"/>.
    /// </summary>
    public interface ILogger
    {
        void LogInfo(string text);

        void LogWarning(Exception ex);

        void LogException(Exception ex);

        void LogExceptionUI(Exception ex);
    }
}
