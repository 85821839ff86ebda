using System;

namespace Pridania.Miriro.Common.Exceptions
{
    /// <summary>
    /// An expected error of the add-ins, shown to the user with its message.
    /// </summary>
    [Serializable]
    public class PridaniaException : Exception
    {
        public PridaniaException(string message)
            : base(message)
        {
        }

        public PridaniaException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }
}
